/*
 * Screen-space icon that follows an industry and raises it one level per click. Level1 goes to
 * Level2, and Level2 goes to Level3. Level3 only logs a warning and returns. The upgrade sound
 * plays at once; the upgrade and the clearing of SelectedComponent wait for the end of the frame.
 */
using System.Collections;
using UnityEngine;

public class UIUpgradeIndustryIconScript : MonoBehaviour
{
    public IndustryMapObject IndustryMapObjectRef;

    private IEnumerator DelayedUpgradeAndResetSelectedComponent(ResourceLevel resourceLevel)
    {
        yield return new WaitForEndOfFrame();
        IndustryMapObjectRef.UpgradeIndustry(resourceLevel);
        UIController.Instance.SelectedComponent = null;
    }

    public void OnUpgradeIndustryClick()
    {
        // Any ResourceLevel not listed in the switch leaves upgradeTo at Level1, so the industry
        // is upgraded to Level1.
        ResourceLevel upgradeTo = ResourceLevel.Level1;

        switch (IndustryMapObjectRef.ResourceLevel)
        {
            case ResourceLevel.Level1:
                upgradeTo = ResourceLevel.Level2;
                break;
            case ResourceLevel.Level2:
                upgradeTo = ResourceLevel.Level3;
                break;
            case ResourceLevel.Level3:
                Debug.LogWarning("Industry can not be upgraded any more!");
                return;
        }

        SoundController.Instance.PlaySound(SoundController.Instance.UIButtonUpgrade);
        StartCoroutine(DelayedUpgradeAndResetSelectedComponent(upgradeTo));
    }

    private void Update()
    {
        if (IndustryMapObjectRef == null) return;
        // Unlike the city icon, this position has no vertical offset.
        transform.position = Camera.main.WorldToScreenPoint(IndustryMapObjectRef.IconPlaceholder.transform.position);
    }
}
