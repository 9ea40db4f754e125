using UnityEngine;

/// <summary>
/// The human's top: holding the pointer pushes it toward the pointer's direction from the screen
/// centre; leaving the ring ends the match.
/// </summary>
public class PlayerUserMove : Player
{
    public float force = 20;

    void Update()
    {
        if (Singleton<GameManager>.Instance.gameState == Enum_GameState.GameStart && !isDie && Input.GetMouseButton(0))
        {
            Vector3 dir = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // Screen up is the ring's forward.
            rigid.AddForce(Vector3.Normalize(new Vector3(dir.x, 0, dir.y)) * force);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(Const.RobotTag))
        {
            collisionGO = collision.gameObject;
            // Read as ButtonShake reads it: on while unset or positive.
            if (!PlayerPrefs.HasKey(Const.PlayerPrefIsShake) || PlayerPrefs.GetInt(Const.PlayerPrefIsShake) > 0)
            {
                Handheld.Vibrate();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.Equals(Singleton<PlayerManager>.Instance.wall))
        {
            isDie = true;
            Singleton<PlayerManager>.Instance.playerList.Remove(gameObject);
            if (collisionGO != null)
            {
                // The last robot that hit the human gets the kill credit.
                Singleton<PlayerManager>.Instance.AddScore(collisionGO.GetComponent<Player>(), this);
            }
            Singleton<PlayerManager>.Instance.ClearTarget();
            Singleton<GameManager>.Instance.GameOver();
        }
    }
}
