using UnityEngine;
using Make = Build;

/// <summary>
/// The Tutorial scene: the run's player, camera, UI and ground as the GamePlay scene builds them, with fixed hazards in
/// place of the spawners (soldiers, then the ultimate zone, then a giant and a spike). It starts frozen behind its start
/// panel; on death its panel marks the tutorial done.
/// </summary>
public static class TutorialScene
{
    public static void Build()
    {
        var run = GamePlayScene.BuildRun();
        GamePlayScene.AddGround(run);
        var prefabs = run.Prefabs;

        foreach (var z in new[] { 30f, 34f, 38f }) Object.Instantiate(prefabs.Soldier, new Vector3(0, 0, z), Quaternion.identity);
        Object.Instantiate(prefabs.Giant, new Vector3(0, 5, 110), Quaternion.identity);
        Object.Instantiate(prefabs.Spike, new Vector3(0, -1.6f, 150), Quaternion.identity);

        // The ultimate zone on the track: entering shows the ultimate button and slows time; leaving restores it.
        var zone = Make.Obj("UltimateZone", null, new Vector3(0, 0, 60));
        zone.Box(new Vector3(6, 6, 20), trigger: true);
        zone.Add<TutorialButtonUltimate>().buttonUltimate = GameObject.Find("zeusUltimate");

        // The runner's feet: dust where they meet the ground.
        var feet = Make.Obj("Feet", run.Player.transform, new Vector3(0, -1, 0));
        feet.Box(new Vector3(1, 0.2f, 1), trigger: true);
        feet.Add<jumpDust>().jumpEffect = prefabs.JumpDust;

        // Made after the GameManager, so its frozen start comes after the run's own start of time.
        var tutorial = Make.Obj("GameManagerTutorial").Add<GameManagerTutorial>();
        var scenes = run.Canvas.GetComponent<SceneManagement>();
        var start = Make.Obj("StartTutorial", run.Canvas.transform);
        Make.Text("StartTitle", start.transform, "Learn to run?");
        Make.Button("yesTutorial", start.transform, tutorial.yesTutorial);
        var done = Make.Obj("TutorialDone", run.Canvas.transform);
        Make.Text("DoneTitle", done.transform, "TUTORIAL DONE");
        Make.Button("PlayGame", done.transform, scenes.PlayGame);
        Make.Button("MenuGame", done.transform, scenes.MenuGame);

        tutorial.startUI = start;
        tutorial.gameOverUI = done;
        tutorial.fadeBackground = run.Fade;
        tutorial.deadEffectPlayer_1 = prefabs.DeadEffect1;
        tutorial.deadEffectPlayer_2 = prefabs.DeadEffect2;
        // The run's own game over is the tutorial's panel here.
        run.Manager.gameOverUI.SetActive(false);
        run.Manager.gameOverUI = done;
    }
}
