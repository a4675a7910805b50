/*
 * Moves the ball and reports where it ends up. The ball flies along its facing while isGo is set,
 * and what it touches is mapped to a result code for the manager's BallResult.
 */
using UnityEngine;

public class UI_FootballController : MonoBehaviour
{
    UI_FootballManager ui_Manager;

    BoxCollider box;

    Transform child;

    public bool isGo;

    int speed = 10;

    void Awake()
    {
        box = GetComponent<BoxCollider>();
        child = transform.GetChild(0);
    }

    public void Init(UI_FootballManager ui_Manager)
    {
        this.ui_Manager = ui_Manager;
        isGo = true;
        box.enabled = true;
        gameObject.SetActive(true);
    }

    public void GoContiune(Quaternion rotation)
    {
        transform.rotation = rotation;
        isGo = true;
    }

    void Update()
    {

        if (UI_ToysGameController.instance.isBegin)
            return;

        if (isGo)
        {
            transform.Translate(speed * Vector3.forward * Time.deltaTime);
            // Moves 10 units a second but spins the child a fixed 10 degrees per frame.
            child.Rotate(Vector3.down * 10);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Passing the door scores 1 but keeps the ball flying; the collider is turned off so it
        // cannot score twice.
        if (other.name.ToLower().Equals("door") && isGo)
        {
            ui_Manager.StartCoroutine(ui_Manager.BallResult(1));
            box.enabled = false;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Hitting hundun, top or bottom stops the ball and yields 4, 2 or 3; names are matched
        // ignoring case.
        if (other.collider.name.ToLower().Equals("hundun"))
        {
            Close();
            ui_Manager.StartCoroutine(ui_Manager.BallResult(4));
        }
        else if (other.collider.name.ToLower().Equals("top"))
        {
            Close();
            ui_Manager.StartCoroutine(ui_Manager.BallResult(2));
        }
        else if (other.collider.name.ToLower().Equals("bottom"))
        {
            Close();
            ui_Manager.StartCoroutine(ui_Manager.BallResult(3));
        }
    }

    void Close()
    {
        box.enabled = false;
        isGo = false;
    }
}
