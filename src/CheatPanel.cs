/*
 * Debug panel whose buttons change the running game. They turn ads off and fill every skin, add a
 * ball, and add a random amount of score or time, working through the linked GamePanel and the
 * current GameSingle.
 */
using System;
using NORVIZA.BallCrash;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CheatPanel : BasePanel
{
    public GamePanel gamePanel;
    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();
    }

    protected void OnEnable()
    {
        base.OnEnable();
    }

    protected void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnBackPanel()
    {
        base.OnBackPanel();
    }

    public void OnRemoveAds()
    {
        GameUser.Instance.isNoAds = true;
        GameUser.Instance.lastGameExtraBallsTimes = 100;
        gamePanel.gameVideoGo.SetActive(false);
        for (int i = 0; i < DotSkins.DotSkinInfos.Count; i++)
        {
            // Grows keepSkins to one entry per skin info, or overwrites existing entries, so every
            // listed skin ends at 100.
            if (GameUser.Instance.keepSkins.Count < i + 1) GameUser.Instance.keepSkins.Add(100);
            else GameUser.Instance.keepSkins[i] = 100;
        }

        GameSingle gs = Game.main as GameSingle;
        // Steps to the next skin and wraps to 0 at the end. With 5 entries, curSkin 4 becomes 0.
        GameUser.Instance.curSkin = GameUser.Instance.curSkin + 1 >= GameUser.Instance.keepSkins.Count ? 0 : GameUser.Instance.curSkin + 1;
        gs.UpdateSkin();
    }

    /// 增加球
    public void OnAddBall()
    {
        Game.main.ForceAddDot(1, 1);
        GameSingle gs = Game.main as GameSingle;
        gs.growBalls = gs.controlBalls;
    }

    public void OnScore()
    {
        // The int overload of Range excludes its maximum, so the score is 100 to 999.
        long score = UnityEngine.Random.Range(100, 1000);
        gamePanel.AddScore(score);
    }

    public void OnTime()
    {
        // Adds 30 to 119, since the upper bound is again exclusive.
        gamePanel.costTim += UnityEngine.Random.Range(30, 120);
    }

	//关闭界面
	public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
