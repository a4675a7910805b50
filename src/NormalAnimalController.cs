/*
 * Wandering animal with a tap reaction, separate from AnimalController. Every _timeMax seconds
 * Update sends the NavMeshAgent to a random nearby point, and AnimaManager sets isRun and isClick
 * from the remaining distance. A tap within 10 units of the player plays the click animation and
 * sound, then either speeds the agent up by 5 when isMove is set or disables it. ClickOver
 * restores speed, the agent and the 5 s interval after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NormalAnimalController : MonoBehaviour {

    public Vector3 sizeVec;

    private Vector2 clickPos;

    private NavMeshAgent agent;
    float startSpeed;
    private Animator anima;
    private bool isClicking = false;

    SzUserAnimal animal;

    public float _time = 0;
    public bool isMove;
    public bool isLoopAudio;
    /// <summary>
    /// Any animaTypeID other than -1 makes Awake build its own SzUserAnimal of type Ta, so the
    /// object works without an outside Init.
    /// </summary>
    public int animaTypeID = -1;

    // Use this for initialization
    public float _timeMax=5;
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // The inspector speed is kept so a tap boost can be undone.
        startSpeed = agent.speed;
        anima = GetComponent<Animator>();

        if (animaTypeID!=-1)
        {
            SzUserAnimal animal = new SzUserAnimal();
            animal.AnimalType = (int)AnimalType.Ta;
            Init(animal);
        }
    }


    public void Init(SzUserAnimal animal)
    {
        this.animal = animal;
        //每一种模型有个系数
        transform.localScale = sizeVec;
    }


    /// <summary>
    /// Ends a tap the same way ClickOver does: clears isClick and restores speed, the 5 s interval
    /// and the agent.
    /// </summary>
    private void AnimaOver()
    {
        anima.SetBool("isClick", false);
        agent.speed = startSpeed;
        isClicking = false;
        _timeMax = 5;


        agent.enabled = true;
    }
    private void OnMouseDown()
    {
        // isClicking blocks new taps until the current one ends.
        if (Global.isOpenUI || isClicking)
            return;
        clickPos = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        if (Global.isOpenUI || isClicking)
            return;

        if (Vector2.Distance(clickPos, Input.mousePosition) < Global.ClickOffset)
        {
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < 10)
            {
                isClicking = true;
                anima.SetBool("isClick", true);

                string folderPath = GlobalResourcesPath.GetTreasureAudioPath("Animal");
                AudioManager.Play(folderPath, animal.AnimalType + "Click");

                if (isMove)
                {
                    agent.speed = startSpeed + 5;
                }
                else
                {
                    agent.enabled = false;
                }

                StartCoroutine(ClickOver());
            }
        }
    }


    void ClickAnima()
    {
        // The click sound replays only when isLoopAudio is set.
        if (isLoopAudio)
        {
            string folderPath = GlobalResourcesPath.GetTreasureAudioPath("Animal");
            AudioManager.Play(folderPath,animal.AnimalType + "Click");
        }
    }
    IEnumerator ClickOver()
    {
        // During a tap the wander interval drops to 3 s, so a moving animal picks new points
        // sooner; after 5 s everything resets if the tap is still active.
        _timeMax = 3;

        yield return new WaitForSeconds(5f);

        if (isClicking)
        {
            anima.SetBool("isClick", false);
            agent.speed = startSpeed;
            isClicking = false;
            _timeMax = 5;

            agent.enabled = true;
        }
    }


    void Update()
    {
        if (Global.isOpenUI)
            return;

        AnimaManager();

        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            // Animals that stand still for a tap skip the new destination, while the timer is
            // still reset.
            if (isClicking && !isMove)
                return;

            // Integer Random.Range(-10, 10) yields -10 to 9 on x and z; y stays the same.
            Vector3 targetPos = new Vector3(transform.position.x + Random.Range(-10, 10), transform.position.y, transform.position.z + Random.Range(-10, 10));

            agent.SetDestination(targetPos);
        }
    }

    void AnimaManager()
    {
        // remainingDistance is read only while the agent is enabled.
        if (!agent.enabled)
            return;
        // Near the destination isRun turns off, and for moving animals the tap animation ends too;
        // farther away, a tapped animal keeps isClick on instead of isRun.
        if (agent.remainingDistance < agent.stoppingDistance)
        {
            anima.SetBool("isRun", false);
            if (isMove)
                anima.SetBool("isClick", false);
        }
        else
        {
            if (isClicking)
                anima.SetBool("isClick", true);
            else
                anima.SetBool("isRun", true);
        }
    }
}
