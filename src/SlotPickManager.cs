using UnityEngine;

/// <summary>
/// The power-ups picked in a run, on the GameManager's object. Each lasts the seconds that the shop
/// saved for it (AimantTime, LongJumpTime, MachetteTime).
/// </summary>
public class SlotPickManager : MonoBehaviour
{
    public bool isTaxi;
    public bool isMachette;

    /// <summary>
    /// While the magnet lasts, coins closer than aimantRange fly to the runner at aimantSpeed.
    /// </summary>
    public float aimantRange = 6f;
    public float aimantSpeed = 20f;
    public float longJumpForce = 12f;

    private float aimantEnd, longJumpEnd, machetteEnd;
    private bool isLongJump;
    private float normalJumpForce;

    public void StartAimant()
    {
        aimantEnd = Time.time + PlayerPrefs.GetInt("AimantTime");
    }

    public void StartLongJump()
    {
        PlayerMotor playerMotor = Runner().GetComponent<PlayerMotor>();
        // A second pair picked while the first lasts keeps the force to come back to.
        if (!isLongJump)
            normalJumpForce = playerMotor.jumpForce;
        isLongJump = true;
        playerMotor.jumpForce = longJumpForce;
        longJumpEnd = Time.time + PlayerPrefs.GetInt("LongJumpTime");
    }

    public void StartMachette()
    {
        machetteEnd = Time.time + PlayerPrefs.GetInt("MachetteTime");
    }

    void Update()
    {
        isMachette = Time.time < machetteEnd;
        if (isLongJump && Time.time >= longJumpEnd)
        {
            isLongJump = false;
            Runner().GetComponent<PlayerMotor>().jumpForce = normalJumpForce;
        }
        if (Time.time >= aimantEnd)
            return;
        Vector3 target = Runner().GetComponent<CharacterController>().bounds.center;
        foreach (Coin coin in FindObjectsOfType<Coin>())
        {
            if (Vector3.Distance(coin.transform.position, target) < aimantRange)
                coin.transform.position = Vector3.MoveTowards(coin.transform.position, target, aimantSpeed * Time.deltaTime);
        }
    }

    GameObject Runner()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }
}
