/*
 * Roams the toy over the NavMesh, reports it to the treasure manager's view check while no UI is
 * open, and its OpenUI override shows the football game.
 */
using UnityEngine;
using UnityEngine.AI;

public class FootballController : ToysController
{
    NavMeshAgent agent;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    private float _time;
    private float _timeMax = 2;

    // Update is called once per frame
    void Update()
    {
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            // Integer Random.Range excludes its max, so each x and z offset is from -10 to 9.
            agent.SetDestination(new Vector3(transform.position.x + Random.Range(-10, 10), transform.position.y, transform.position.z + Random.Range(-10, 10)));
        }

        // The wander timer runs before this check, so the toy keeps moving while a UI is open;
        // only the view report is skipped.
        if (Global.isOpenUI)
        {
            return;
        }

        TreasureManager.instance.IsInView(gameObject, TreasureModelType.Toys);
    }

    protected override void OpenUI()
    {
        UI_TreasureManager.instance.ShowToysGameUI(this, ToysType.Football);
    }
}
