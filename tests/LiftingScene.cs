using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the weightlifting scene as the editor holds it: LiftingManager with its UI and prefabs, both
/// controllers, the five lifters, and the screens all sports share (BoardsScene).
/// </summary>
public abstract class LiftingHost : BoardsScene
{
	protected LiftingManager lm;
	protected LiftingSingle single;
	protected LiftingMultiplay multi;

	/// <summary>Resets the GameHelp statics the jobs read, writes the save as the menu does, builds the scene.</summary>
	protected void Lifting(string mode, string user, params string[] picks)
	{
		Meet(mode, user, 0, picks);
		GameHelp.curEventSpriteName = "eventName1";
		PlayerPrefs.SetInt("Lifting", 1);
		EngineLoop.Build(() =>
		{
			Fill(Add<AudioManager>("AudioManager"));
			LiftingAnimation[] lifters = new[] { "sdk", "bj", "mmt", "ddh", "ssx" }.Select(n => Prefab(n, typeof(Animator), typeof(LiftingAnimation)).GetComponent<LiftingAnimation>()).ToArray();
			GameObject root = Go("Lifting"), pause = Pause();
			lm = root.AddComponent<LiftingManager>();
			lm.curWeight = Make(root, "curWeight", typeof(UILabel));
			lm.heimu = Make(root, "heimu", typeof(UIPanel));
			lm.mindFilled = Make(root, "mindFilled/progress", typeof(UISprite)).transform.parent.gameObject;
			lm.barbellUI = Enumerable.Range(0, 6).Select(i => Make(root, "barbellUI" + i)).ToArray();
			lm.barbell = Enumerable.Range(0, 6).Select(i => Prefab("barbell" + i)).ToArray();
			lm.playerBarbell = lifters;
			lm.timeDownLabel_10s = Prefab("td10", typeof(UILabel), typeof(TweenScale));
			lm.timeDownLabel_30s = Make(Prefab("td30"), "timeLabel", typeof(UILabel), typeof(TweenScale), typeof(TweenRotation)).transform.parent.gameObject;
			lm.attChangeTip = Prefab("attTip", typeof(UIWidget), typeof(ChangeAttTip));
			lm.pausePrefab_S = lm.pausePrefab_M = pause;
			lm.mutliPlayerCard_prefab = PlayerCards();
			lm.changeBR_prefab = Handover(pause);
			Fill(lm, "td_10s", "td_30s", "act");

			single = Add<LiftingSingle>("single");
			multi = Add<LiftingMultiplay>("multi");
			single.player = multi.player = lifters;
			single.liftingManager = multi.liftingManager = lm;
			single.singleStartButton = multi.singleStartButton = Make(lm.startNext, "single");
			single.mutliStartButton = multi.mutliStartButton = Make(lm.startNext, "multi");
			single.roundNumParent = multi.roundNumParent = root.transform;
			single.roundNumPrafab = multi.roundNumPrafab = Rounds();
			single.paihangbang = RankingBoard();
			single.showBrain_S = BrainReport(Awards());
			multi.paihangbang = RankingBoardM(3);
			multi.awards_M = AwardsM();
		});
		EngineLoop.Tick();
	}

	/// <summary>Sends one reading a second until the condition holds (at most max seconds).</summary>
	protected bool Hold(int attention, int meditation, Func<bool> until, float max = 60f)
	{
		for (float t = 0f; t < max; t += 1f)
		{
			Reading(attention, meditation);
			if (EngineLoop.RunUntil(until, 1f)) return true;
		}
		return until();
	}

	/// <summary>The object at path under root, with the components added.</summary>
	protected static GameObject Make(GameObject root, string path, params Type[] components)
	{
		GameObject go = At<Transform>(root, path).gameObject;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
