/*
 * Defines the movement-mode enum and the abstract base for all players. The base holds shared
 * state: rigidbody, the scale and mass captured at Start, score, kills, name, the death and ring
 * flags, and the last object collided with. It also has effect helpers. Subclasses that override
 * Start must call base.Start before they use rigid.
 */
using UnityEngine;

public enum PlayerType
{
    Follow,
    AutoMove,
    UserMove
}
public abstract class Player : MonoBehaviour
{

    [HideInInspector]
    public GameObject collisionGO;
    [HideInInspector]
    public Rigidbody rigid;
    [HideInInspector]
    public int score = 1;
    [HideInInspector]
    public int killCount;
    [HideInInspector]
    public float initScale;
    [HideInInspector]
    public float initMass;
    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public bool isDie;
    public PlayerType playerType;
    public bool isOnRing;

    public virtual void Start()
    {
        rigid = GetComponent<Rigidbody>();
        initScale = transform.localScale.x;
        initMass = rigid.mass;
    }

    public void ShowCollisionEffect(Vector3 pos, GameObject effect)
    {
        // The spawned effect is destroyed one second after it is created.
        Destroy(Instantiate(effect, pos, Quaternion.identity), 1);
    }

    public void ShowEffect(Color color)
    {
        Transform line = transform.Find("Line");
        line.gameObject.SetActive(true);
        // A child named Line is required, and its first child carries the particle system.
        // SpinnerAround is optional.
        SetParticleColor(line.GetChild(0), color);

        Transform spinnerAround = transform.Find("SpinnerAround");
        if (spinnerAround != null)
        {
            spinnerAround.gameObject.SetActive(true);
            SetParticleColor(spinnerAround, color);
        }
    }

    void SetParticleColor(Transform trans, Color color)
    {
        ParticleSystem.MainModule main = trans.GetComponent<ParticleSystem>().main;
        // Only RGB is replaced; the alpha already on the particles is kept. MainModule is a
        // struct, but its setters write through to the system.
        main.startColor = new Color(color.r, color.g, color.b, main.startColor.color.a);
    }

    
}
