/*
 * Keeps a cost value and shows it in a TextMeshPro label. Setting Costs stores the value and
 * redraws it, OnValidate redraws it in the editor, and SetVisiblity shows or hides the whole
 * object.
 */
using TMPro;
using UnityEngine;

public class PointsCostsScript : MonoBehaviour
{
    [Header("Properties")]
    public int KnowledgePoints;
    [SerializeField]private int costs = 0;

    public int Costs
    {
        get
        {
            return costs;
        }
        set
        {
            // The field is stored before the redraw, so the getter and the label show the same
            // value.
            this.costs = value;
            SetCosts(costs);
        }
    }

    [Header("Game Objects")]
    public TextMeshProUGUI CostsLabel;

    public void OnValidate()
    {
        this.CostsLabel.SetText(Costs.ToString());
    }

    public void SetCosts(int costs)
    {
        this.CostsLabel.SetText(costs.ToString());
    }

    public void SetVisiblity(bool state)
    {
        gameObject.SetActive(state);
    }
}
