using UnityEngine;

public class MinimapBlob : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Checked only once, at Start. Changing disableMinimap later does not show or hide
        // existing blobs.
        if (GameManager.I.disableMinimap)
            this.gameObject.SetActive(false);

    }


}
