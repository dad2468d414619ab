/*
 * The challenges (levels played against the clock, each with a Google leaderboard), kept across
 * scenes. saveChallenge keeps a challenge level's best result the way GameData.saveLevelWin keeps a
 * level's and sends the time to the challenge's leaderboard.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    public static ChallengeManager Instance;

    public List<Challenge> challenges = new List<Challenge>();
    public int current_challenge;

    public void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public Challenge getChallenge(int index)
    {
        return challenges[index];
    }

    public Challenge getCurrentChallenge()
    {
        return getChallenge(current_challenge);
    }

    public Challenge getChallengeByID(int idLevel)
    {
        return challenges.Find((Challenge item) => item.level.id == idLevel);
    }

    public void saveChallenge(int id, float time, int gems)
    {
        Challenge challenge = getChallengeByID(id);
        LevelDescription level = challenge.level.levelDescription;
        bool finished = level.setFinished_LevelFinish(true);
        bool gemsBetter = level.setFinished_NumberGem(gems, finished);
        bool timeBetter = level.setFinished_TimeLevel(time, finished);
        if (finished || gemsBetter || timeBetter)
        {
            level.saveDataPlayer();
        }
        challenge.submitGoogleTime(time);
    }
}
