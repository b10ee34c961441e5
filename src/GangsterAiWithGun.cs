/*
 * Drives a gun-carrying enemy once isactivateAttack is set. Each frame it paths toward target and
 * faces it, walking at 3.5 until it is within 11 units, then slowing to 1.5 and firing on a timer.
 * Each shot takes 5 health from GameManager's ThirdPerson. DecreaseHealth lowers health and raises
 * healthChange for listeners such as a health bar. On death it spawns doll, tells the parent
 * MeleCombatLevelComplete and destroys the enemy.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
public class GangsterAiWithGun : MonoBehaviour
{
    public GameObject target;

    public bool isactivateAttack;

    private NavMeshAgent navagent;

    private Animator anim;

    public float health;

    public GameObject Muzzle;

    /// <summary>
    /// Seconds left before the next shot, counted down only while in range; after each shot it
    /// resets to coolDown.
    /// </summary>
    public float attackTime;

    public float coolDown;

    public GameObject doll;

    public UnityEvent healthChange = new UnityEvent();



    private void OnEnable()
    {
        // Registers this enemy's AudioSource in SoundManager.instance.enemies.
        SoundManager.instance.enemies.Add(GetComponent<AudioSource>());
    }

    // Start is called before the first frame update
    void Start()
    {
        navagent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isactivateAttack)
        {
            navagent.SetDestination(target.transform.position);

            transform.LookAt(target.transform);

            // Being in range needs a complete path with a finite remaining distance, plus both the
            // path distance and the straight-line distance under 11 units.
            if (navagent.remainingDistance != Mathf.Infinity && navagent.pathStatus == NavMeshPathStatus.PathComplete
                && navagent.remainingDistance < 11f && Vector3.Distance(transform.position, target.transform.position) < 11f)
            {
                if(attackTime > 0)
                {
                    attackTime -= Time.deltaTime;
                }
                // Clamping to exactly 0 lets the equality test below fire. For example, 0.01 minus
                // a 0.016 s frame becomes 0, so a shot is fired and attackTime becomes coolDown.
                // An attackTime that starts at 0 fires on the first in-range frame.
                if(attackTime < 0)
                {
                    attackTime = 0;
                }
                if (attackTime == 0)
                {
                    Muzzle.SetActive(true);
                    Attack();
                    attackTime = coolDown;
                    anim.SetBool("IsAim", false);
                    anim.SetBool("IsShooting", true);

                    GetComponent<AudioSource>().PlayOneShot(SoundManager.instance.shot);

                }
                else
                {
                    Muzzle.SetActive(false);
                    anim.SetBool("IsAim", true);
                    anim.SetBool("IsShooting", false);
                }
                navagent.speed = 1.5f;
                anim.SetFloat("_Speed", navagent.speed);
            }
            else
            {
                navagent.speed = 3.5f;
                anim.SetFloat("_Speed", navagent.speed);
                anim.SetBool("IsAim", false);
                anim.SetBool("IsShooting", false);
            }




        }

    }

    public void Attack()
    {
        GameManager.instance.ThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().ChangeHealth(-5);
    }

    public void DecreaseHealth(float val)
    {
        health = health - val;

        healthChange.Invoke();

        // On death the ragdoll is spawned at the current pose, the parent's kill counter is told,
        // and then this object is destroyed; healthChange has already fired, so the bar sees the
        // final value.
        if (health <= 0)
        {
            Instantiate(doll, transform.position, Quaternion.Euler(transform.eulerAngles));
            transform.parent.GetComponent<MeleCombatLevelComplete>().checkEnemyDead();

            Destroy(this.gameObject);
        }
    }

  


 
}
