/*
 * Each mouse press casts a point ray at the cursor's world position. A hit on a CanClick object
 * removes it through ClickDestory, passes it to the level editor if one is set, and resets the
 * miss counter. In hint mode a tap counts only if SetPos has set a hint position and the object
 * lies within distance of it; the hint position is then cleared. Hits on other colliders that are
 * not on the FairyGUI UI are counted, and every second such miss asks the game manager for a hint.
 */
using UnityEngine;

public class ClickInput : MonoBehaviour
{
    public LevelEditer levelEditer;
    [Header("提示点击检测半径")]
    public float distance;
    private RaycastHit2D hit;
    public bool isHint;
    /// <summary>
    /// (100,100) marks that no hint position is set. SetPos replaces it, and a successful hint tap
    /// restores it.
    /// </summary>
    private Vector2 pos=new Vector2(100,100);

    private int hintNum;
    // Start is called before the first frame update
    public void SetPos(Vector2 p)
    {
        pos = p;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            
            // A zero direction makes the raycast test only the point under the cursor.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit)
            {   
                if (hit.collider.CompareTag("CanClick"))
                {
                    
                    if (levelEditer != null)
                    {
                        levelEditer.SetOneOpoint(hit.collider.transform);
                    }
                    if (isHint)
                    {
                        if (pos == new Vector2(100, 100))
                        {
                            return;
                        }
                        // Distance is measured to the object's position, not to the tap point.
                        if (Vector3.Distance(pos, hit.collider.transform.position) > distance)
                        {
                            return;
                        }
                        hit.transform.GetComponent<ClickDestory>().DoDestory();
                        pos = new Vector2(100, 100);
                        
                    }
                    else
                    {
                        hit.transform.GetComponent<ClickDestory>().DoDestory();
                    }
                    hintNum = 0;
                    

                }
                else
                {
                    if (FairyGUI.Stage.isTouchOnUI)
                    {
                        return;
                    }
                    hintNum++;
                    // Presses that hit nothing never reach this branch, so they leave the counter
                    // unchanged.
                    if (hintNum >= 2)
                    {
                        hintNum = 0;
                        Util.Singleton<MyGameManager>.Instance.OnClickHint();
                    }
                   
                }
            }
            
        }
    }
}
