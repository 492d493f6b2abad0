using UnityEngine;

public class BreakBridge : MonoBehaviour
{
    public bool IsBroken;

    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {   if(anim != null)
        {
            anim.SetBool("IsBreak", IsBroken);
        }
        if(IsBroken)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            // Queued again every frame while broken; the earliest call restores the bridge three
            // seconds after it broke.
            Invoke("Idle", 3);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponent<Player>();

        //もしタッチしたのが「Player」じゃなかったら...
        if (player == null)
        {
            return; //ゲームが壊れないよう、ここで処理を終える
        }
        // Each touch by the player schedules its own collapse one second later.
        Invoke("Break", 1f);
    }

    void Break()
    {
        IsBroken = true;
    }

    void Idle()
    {
        IsBroken = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }
}
