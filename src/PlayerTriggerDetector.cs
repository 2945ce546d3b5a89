/*
 * Turns the player's trigger contacts, told apart by tag, into game reactions. Turn triggers
 * switch the vehicle's indicators on at entry and off at exit. Block colliders and obstacles cost
 * penalties and reposition the car, and lane and finish triggers notify GameManager. Block
 * colliders are also handled on every physics step through OnTriggerStay, with a 4-second cooldown
 * on the penalty and a 3-second timer that repositions a car that stays inside.
 */
using UnityEngine;
using System.Collections;

public class PlayerTriggerDetector : MonoBehaviour {

    public GameManager gameManager;
    public Vehicle vehicle;

    bool indicatorL = false;
    bool indicatorR = false;
    bool inTrigger;
    float triggerTime = 0.0f;
    bool timeout = false;

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger: " + other.name + " : " + other.tag);
        switch (other.tag)
        {
            case "TriggerTurnLeft":
                vehicle.SetIndicatorL(true);
                break;
            case "TriggerTurnRight":
                vehicle.SetIndicatorR(true);
                break;
            case "BlockCollider":
                // Staying in a block collider for 3 seconds triggers a reposition; leaving it
                // earlier cancels, and the timer of an earlier entry does nothing.
                if (!inTrigger)
                {
                    inTrigger = true;
                    triggerTime = Time.time;
                    StartCoroutine(resetTimer());
                }

                // timeout is set at once and cleared by PenaltyTimeout after 4 seconds. While the
                // car keeps touching a block collider, it is turned, warned and fined 5 at most
                // once per 4 seconds.
                if (!timeout)
                {
                    gameManager.NewDirection();
                    StartCoroutine(PenaltyTimeout());
                    timeout = true;
                    gameManager.ShowMessage(LanguageManager.instance.GetText("Fahrbahn verlassen!"));
                    gameManager.AddPlayerPenalty(5);
                    gameManager.audio.PlayOneShot(gameManager.crashSound);
                }
                break;
            case "ObstacleCollider":
                StartCoroutine(CollisionWithObstalce());
                gameManager.ShowMessage(LanguageManager.instance.GetText("Kollision mit Hindernis!"));
                gameManager.AddPlayerPenalty(5);
                break;
            case "LaneRight":
                gameManager.LaneBonusKeepAlive();
                break;
            case "Finish":
                gameManager.SetFinish();
                break;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "BlockCollider")
        {
            // Sends every physics step spent inside a block collider through the enter logic, so
            // the cooldown and timer above also govern continued contact.
            OnTriggerEnter(other);
        }
    }

    IEnumerator resetTimer() { 
        float enteredAt = triggerTime;
        yield return new WaitForSeconds(3.0f);
        // Clearing inTrigger after firing lets continued contact start a fresh 3-second timer on
        // the next stay.
        if (inTrigger && enteredAt == triggerTime)
        {
            StartCoroutine(CollisionWithObstalce());
            inTrigger = false;
        }
    }

    IEnumerator PenaltyTimeout() { 
        timeout = true;
        yield return new WaitForSeconds(4.0f);
        timeout = false;
    }

    void OnTriggerExit(Collider other) {
        switch (other.tag) { 
            case "TriggerTurnLeft":
                vehicle.SetIndicatorL(false);
                break;
            case "TriggerTurnRight":
                vehicle.SetIndicatorR(false);
                break;
            case "BlockCollider":
                inTrigger = false;
                break;
        }
    }

    /// <summary>
    /// Repositions the car at once and clears obstacles one second later.
    /// </summary>
    IEnumerator CollisionWithObstalce()
    {
        gameManager.RepositionPlayer();
       
        yield return new WaitForSeconds(1.0f);
        gameManager.ClearObstacles();
    }
}
