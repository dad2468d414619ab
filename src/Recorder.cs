/*
 * Writes the player into a Record on every frame while recording, and the X key turns recording on
 * and off. Times are stored relative to the moment recording began, so the first sample is at 0.
 * Each new recording appends to the same Record.
 */
using UnityEngine;
using Assets.Script.Tutorial;
using System.Xml.Serialization;


public class Recorder : MonoBehaviour {

    public Record record;
    public Player player;
    public bool isRecording;
    public float startingTime;

    public void Update()
    {
        if (isRecording)
        {
            recordPlayer();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            if (!isRecording)
            {
                startRecording();
            }
            else
            {
                stopRecording();
            }
        }
    }

    private void recordPlayer()
    {
        record.recordInfo(Time.time - startingTime,player);
    }

    private void startRecording()
    {
        isRecording = true;
        startingTime = Time.time;
        // Time.time - startingTime is zero here, so the opening entry is stamped 0.
        record.recordInfoStart(Time.time - startingTime, player);
    }


    private void stopRecording()
    {
        isRecording = false;
    }

    public string temp = string.Empty;

}
