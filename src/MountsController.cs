/*
 * Drives a wandering NavMesh animal that reacts to clicks. Update sends the agent to a random
 * nearby point each time its timer passes _timeMax, and AnimaManager sets the run flag from the
 * remaining path. A click made within 10 units of PlayerLDController.instance starts a reaction:
 * the isClick flag, a sound and extra speed. ClickOver undoes these after five seconds. Until then
 * isClicking blocks new clicks and new wander targets.
 */
using UnityEngine;
using UnityEngine.AI;

public class MountsController : MonoBehaviour
{
    public Vector3 sizeVec;
    public bool isLoopAudio;

    private Vector2 clickPos;
    private NavMeshAgent agent;
    private Animator anima;
    private bool isClicking;

    public bool isRide;

    public float _time;
    public float _timeMax = 5;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        anima = GetComponent<Animator>();
    }

    void OnMouseDown()
    {
        if (Global.isOpenUI || isRide || isClicking)
        {
            return;
        }

        clickPos = Input.mousePosition;
    }

    void OnMouseUp()
    {
        if (Global.isOpenUI || isRide || isClicking)
        {
            return;
        }

        // Only a release within Global.ClickOffset pixels of the press position counts as a click,
        // so a drag that starts on the animal does nothing.
        if (Vector2.Distance(clickPos, Input.mousePosition) < Global.ClickOffset)
        {
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < 10)
            {
                isClicking = true;
                anima.SetBool("isClick", true);
                string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Animal");
                AudioManager.Play(audioPath, "Click");
                // Speed is raised by 5 here for the reaction; ClickOver lowers it again when the
                // reaction ends.
                agent.speed += 5;
                StartCoroutine(ClickOver());
            }
        }
    }

    /// <summary>
    /// Replays the click sound only when isLoopAudio is set.
    /// </summary>
    void ClickAnima()
    {
        if (isLoopAudio)
        {
            string audioPath = GlobalResourcesPath.GetTreasureAudioPath("Animal");
            AudioManager.Play(audioPath, "Click");
        }
    }

    System.Collections.IEnumerator ClickOver()
    {
        // During the reaction the wander interval drops to 3 seconds. Update still resets the
        // timer, but it sets no destination while isClicking is set.
        _timeMax = 3;
        yield return new WaitForSeconds(5f);
        anima.SetBool("isClick", false);
        isClicking = false;
        agent.speed -= 5;
        _timeMax = 5f;
        agent.enabled = true;
    }

    void Update()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        AnimaManager();

        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;

            if (isClicking)
            {
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so each offset is a whole
            // number from -10 to 9.
            Vector3 posPath = new Vector3(transform.position.x + Random.Range(-10, 10), transform.position.y, transform.position.z + Random.Range(-10, 10));
            agent.SetDestination(posPath);
        }
    }

    void AnimaManager()
    {
        if (!agent.enabled)
        {
            return;
        }

        if (agent.remainingDistance < agent.stoppingDistance)
        {
            anima.SetBool("isRun", false);
        }
        else if (isClicking)
        {
            anima.SetBool("isClick", true);
        }
        else
        {
            anima.SetBool("isRun", true);
        }
    }
}
