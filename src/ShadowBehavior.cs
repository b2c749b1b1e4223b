/*
 * Each frame, casts a thin box down from the parent and puts the shadow sprite at the hit height,
 * hiding it when nothing is hit.
 */
using UnityEngine;
public class ShadowBehavior : MonoBehaviour
{
    private Transform thisTF;
    private Transform modelTF;
    private SpriteRenderer sr;

    #region Monobehaviors
    void Start()
    {
        thisTF = GetComponent<Transform>();
        modelTF = thisTF.parent;
        sr = GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if (!Physics.BoxCast(modelTF.position + (Vector3.up * 0.5f), new Vector3(0.49f, 0.01f, 0.49f), Vector3.down, out hit))
        {
            sr.enabled = false;
        }
        else
        {
            sr.enabled = true;
        }
        // Only y matters here, since the next line zeroes local x and z and lifts the sprite 0.01
        // above the hit.
        thisTF.position = new Vector3(0, hit.point.y, 0);
        thisTF.localPosition = new Vector3(0, thisTF.localPosition.y + 0.01f, 0);
    }

    #endregion
}
