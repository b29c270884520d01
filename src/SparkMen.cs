/*
 * The ragdoll figure. On start it hides the effect and the third fire, loads the current skin,
 * collects every child hinge joint, and registers itself with the game manager. Explosion disables
 * all those joints so the limbs come apart, then pushes each limb. Skins load per limb index from
 * Resources under Skin/id/i, so the order of limbs must match the sprite names.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparkMen : MonoBehaviour
{
    public List<Limb> limbs;
    private List<HingeJoint2D> allJoints;
    public GameObject ef;
    // Start is called before the first frame update
    void Start()
    {
        allJoints = new List<HingeJoint2D>();
        ef.SetActive(false);
        UpdataSkin(Util.Singleton <MyGameInfo>.Instance.currSkin);
        // Explosion relies on this list, so it must run after Start.
        this.GetComponentsInChildren<HingeJoint2D>(allJoints);
        Util.Singleton<MyGameManager>.Instance.SetMen(this);
        fires[2].SetActive(false);
    }
    public void UpdataSkin(int id)
    {
        for (int i = 0; i < limbs.Count; i++)
        {
            limbs[i].sprite.sprite = Resources.Load<Sprite>("Skin/" + id + "/" + i);
        }
    }
    public void Explosion()
    {
        ef.SetActive(true);
        for (int i = 0; i < allJoints.Count; i++)
        {
            allJoints[i].enabled = false;
        }
        for (int i = 0; i < limbs.Count; i++)
        {
            // Every limb gets the same force of (10,10), applied at the position of limbs[1], so
            // limbs other than that one also gain spin.
            limbs[i].rigidbody.AddForceAtPosition(new Vector2(10, 10), limbs[1].transform.position);
        }
    }
    public void OnStart()
    {

    }
    /// <summary>
    /// At least three entries are needed, because Start and OnTwoStar use index 2.
    /// </summary>
    public List<GameObject> fires;//0,1,2.火焰
    public void OnTwoStar()
    { 
        fires[2].SetActive(true);
    }
    public void OnHindFire()
    {
        for (int i = 0; i < fires.Count; i++)
        {
            fires[i].SetActive(false);
        }   
    }
}
