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
        // A touch while a break is pending or under way starts no other.
        if (IsBroken || IsInvoking("Break"))
        {
            return;
        }
        Invoke("Break", 1f);
    }

    // The bridge is whole again three seconds after it broke.
    void Break()
    {
        IsBroken = true;
        Invoke("Idle", 3);
    }

    void Idle()
    {
        IsBroken = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }
}
