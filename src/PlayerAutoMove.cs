/*
 * Runs an AI player. While the game is running and the player is alive, a countdown expires, the
 * NavMeshAgent turns on, and a random destination is picked from the players and preset positions
 * combined. Hitting a player knocks both apart with explosion forces and hands control back to
 * physics until the next pick. Leaving the wall trigger kills the player, credits whoever it last
 * hit, and can end the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PlayerAutoMove : Player {

    GameObject targetGO;
    public NavMeshAgent nav;
    bool targetIsGO;
    /// <summary>
    /// The starting value holds the player still for 3 seconds after the game starts.
    /// </summary>
    public float navWait = 3;

    public override void Start()
    {
        base.Start();
        // The agent starts off, so the rigidbody alone moves the body until the first pick.
        nav.enabled = false;
    }

    void Update()
    {
        if (Singleton<GameManager>.Instance.gameState == Enum_GameState.GameStart && !isDie)
        {
            navWait -= Time.deltaTime;
            if (navWait <= 0)
            {
                rigid.isKinematic = true;
                rigid.isKinematic = false;
                nav.enabled = true;
                // With 4 players and 6 positions, rdm falls in 0 to 9. Values 0 to 3 pick a
                // player, and 4 to 9 map to positions 0 to 5. The list may contain this player
                // itself, which the check below handles.
                int rdm = Random.Range(0, Singleton<PlayerManager>.Instance.playerList.Count + Singleton<PlayerManager>.Instance.randomPos.Count);
                if (rdm < Singleton<PlayerManager>.Instance.playerList.Count)
                {
                    targetGO = Singleton<PlayerManager>.Instance.playerList[rdm];
                    nav.destination = targetGO.transform.position;
                    targetIsGO = true;
                }
                else
                {
                    rdm = Mathf.Clamp(rdm - Singleton<PlayerManager>.Instance.playerList.Count, 0, Singleton<PlayerManager>.Instance.randomPos.Count - 1);
                    nav.destination = Singleton<PlayerManager>.Instance.randomPos[rdm].position;
                    targetIsGO = false;
                }
                // After a pick, the next re-pick comes 0.2 to 1 seconds later.
                navWait = Random.Range(0.2f, 1);
            }

            // Precedence reads (nav.enabled && arrived) || a player target that is gone or is
            // itself; any of these forces a new pick on the next frame.
            if (nav.enabled && nav.remainingDistance <= 0.1f || targetIsGO && (targetGO == null || targetGO == gameObject))
            {
                navWait = 0;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(Const.HumanTag) || collision.gameObject.tag.Equals(Const.RobotTag))
        {
            ShowCollisionEffect(collision.contacts[0].point, Singleton<PlayerManager>.Instance.collisionEffect);
            // Forces apply only while the agent drives. Disabling it lets the push act and
            // remembers the hit object for kill credit.
            if (nav.enabled)
            {
                nav.enabled = false;
                Vector3 point = collision.contacts[0].point;
                collision.gameObject.GetComponent<Rigidbody>().AddExplosionForce(Singleton<PlayerManager>.Instance.enermyForce, point, 0.1f);
                rigid.AddExplosionForce(Singleton<PlayerManager>.Instance.selfForce, point, 0.1f);
                collisionGO = collision.gameObject;
            }
            // Shortens the wait so the player soon picks a new target after a bump.
            navWait = Random.Range(0.2f, 1);
        }

        if (collision.gameObject.tag.Equals(Const.GroundTag))
        {
            // Once the player touches the ground, its rigidbody and collider are removed, so it
            // takes no further part in physics.
            Destroy(transform.GetComponent<Rigidbody>());
            Destroy(transform.GetComponent<Collider>());
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Leaving the wall trigger means the player has left the arena.
        if (other.gameObject.Equals(Singleton<PlayerManager>.Instance.wall))
        {
            Singleton<PlayerManager>.Instance.playerList.Remove(gameObject);
            Singleton<UIEvent>.Instance.UpdateKillNum();
            transform.GetComponentInChildren<Animator>().enabled = false;

            if (collisionGO != null)
            {
                Singleton<PlayerManager>.Instance.AddScore(collisionGO.GetComponent<Player>(), this);
            }
            // The game ends when exactly one entry remains and the human is not dead.
            if (Singleton<PlayerManager>.Instance.playerList.Count == 1 && !Singleton<PlayerManager>.Instance.human.GetComponent<Player>().isDie)
            {
                Singleton<GameManager>.Instance.GameOver();//赢了
            }
            nav.enabled = false;
            // isDie stops Update from steering this player again.
            isDie = true;
            Singleton<PlayerManager>.Instance.ClearTarget();
        }

    }

}
