/*
 * Animates a mine from its production progress. On the first half of each production cycle, Lore
 * moves from endPosition back to startPosition. On the second half it moves out again, and
 * LoreItem is shown and moves along with it. The AudioSource is switched on and off with the
 * connection. Placing the mine hides the tile's landscape object, and removing the mine shows it
 * again.
 */
using System.Collections;
using UnityEngine;

// Mine map object class.
public class MineMapObject : TradeMapObject
{
    private float mineProgress;
    public GameObject Lore;
    public GameObject LoreItem;

    // Beginning end end position when mining.
    private Vector3 startPosition = new Vector3(-0.07f, 0f, 0f);
    private Vector3 endPosition = new Vector3(-0.7f, 0f, -0.6f);

    public override IEnumerator OnConnect()
    {
        yield return StartCoroutine(base.OnConnect());
        GetComponent<AudioSource>().enabled = true;
    }

    public override IEnumerator OnDisconnect()
    {
        yield return StartCoroutine(base.OnDisconnect());
        GetComponent<AudioSource>().enabled = false;
    }

    public override void PlaceBuilding(HexTile hexTile, bool automaticallyPlaced = true)
    {
        base.PlaceBuilding(hexTile, automaticallyPlaced);
        // This lookup skips inactive children, so a landscape object that is already hidden is
        // left alone.
        LandscapeMapObject lmo = HexTileRef.LandscapeGameObject.GetComponentInChildren<LandscapeMapObject>();
        if (lmo != null)
            lmo.gameObject.SetActive(false);
    }

    public override void RemoveBuilding()
    {
        base.RemoveBuilding();
        // Passing true includes inactive children; without it the object hidden by PlaceBuilding
        // would not be found and would stay hidden.
        LandscapeMapObject lmo = HexTileRef.LandscapeGameObject.GetComponentInChildren<LandscapeMapObject>(true);
        if (lmo != null)
            lmo.gameObject.SetActive(true);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        // base.Update runs first, so this reads progress after any reset made for a finished item
        // this frame.
        mineProgress = GetProducingProgress();
        if (mineProgress < 0.5f)
        {
            // Going down.
            if (LoreItem.activeInHierarchy)
                LoreItem.SetActive(false);

            // The lerp factor is stretched from 0–0.5 to 0–1; for example, 0.25 gives factor 0.5,
            // halfway between endPosition and startPosition.
            Lore.transform.localPosition = Vector3.Lerp(endPosition, startPosition, mineProgress * 2f);
        }
        else
        {
            // Going up.
            if (!LoreItem.activeInHierarchy)
                LoreItem.SetActive(true);

            // For example, 0.75 gives (0.75 - 0.5) * 2 = 0.5, halfway from startPosition to
            // endPosition.
            Lore.transform.localPosition = Vector3.Lerp(startPosition, endPosition, (mineProgress - 0.5f) * 2f);
            LoreItem.transform.localPosition = Vector3.Lerp(startPosition, endPosition, (mineProgress - 0.5f) * 2f);
        }
    }

}
