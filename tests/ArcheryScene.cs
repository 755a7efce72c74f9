using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part for archery: the scene shejianControl runs in and the prefabs it opens (boards,
/// report, awards, cards, handover), built and wired as the scene holds them, and a finger on the screen.
/// </summary>
public abstract class ArcheryScene : BoardsScene
{
	protected shejianControl game;
	GameObject[] archers;

	static GameObject Archer(string name)
	{
		GameObject archer = Prefab(name, typeof(Animator));
		Animation bow = At<Animation>(archer, "bow");
		bow.AddClip(new AnimationClip { length = 1f }, "lagong");
		archer.AddComponent<PlayerGj>().gj = bow.gameObject;
		return archer;
	}

	/// <summary>The archery scene for the saved user, alone or for the players in pick order.</summary>
	protected void BuildArchery(string user, string mode = GameHelp.SingleMode, params string[] picks)
	{
		GameHelp.eventTypeIndex = 3;
		GameHelp.userIndex = 0;
		Meet(mode, user, 1000, picks);
		EngineLoop.Build(() =>
		{
			AudioManager audio = Add<AudioManager>("AudioManager");
			audio.bgAudioSource = audio.otherAudioSource = audio.winAS = audio.gameObject.AddComponent<AudioSource>();
			archers = names.Select(Archer).ToArray();
			game = Add<shejianControl>("archery");
			GameObject g = game.gameObject;
			Go("Camera", g);
			game.player = archers;
			game.ScrollBar = At<UIScrollBar>(g, "ScrollBar").gameObject;
			game.baUI = At<UISprite>(g, "baUI").gameObject;
			game.jianUI = At<TweenRotation>(g, "jianUI").gameObject;
			game.TimeLabel = At<UILabel>(g, "TimeLabel").gameObject;
			At<TweenScale>(g, "TimeLabel");
			foreach (string s in new[] { "start", "over", "middleLabel" }) game.study_heimu = At<Transform>(g, "study/" + s).parent.gameObject;
			game.arrow = Prefab("arrow");
			At<Transform>(game.arrow, "joint1/GameObject");
			At<Transform>(game.arrow, "joint1/spark 09");
			game.roundNumPrafab = Rounds();
			game.texiao = Enumerable.Range(1, 10).Select(i => Prefab("ring" + i)).ToArray();
			game.pausePrefab_S = Pause();
			game.ssxSkill_tip = Prefab("ssxTip");
			game.ChangeBR = Handover();
			game.paihangbang_S = RankingBoard();
			game.brainShow_single = BrainReport(Awards());
			game.paihangbang_M = RankingBoardM(5);
			game.awards_mutilplay = AwardsM();
			game.mutliPlayerCard_prefab = PlayerCards();
			Fill(game);
		});
	}

	/// <summary>One frame with the finger at x in the given phase, while the headset reads att.</summary>
	protected void Finger(float x, TouchPhase phase, int att)
	{
		Reading(att, 50);
		Input.touches.Clear();
		Input.touches.Add(new Touch(new Vector2(x, 400), phase));
		EngineLoop.Tick();
		if (phase == TouchPhase.Ended) Input.touches.Clear();
	}

	/// <summary>A right-to-left swipe of pull pixels, held for hold seconds, then lifted unless told not to.</summary>
	protected void Shoot(int att, float pull = 600f, float hold = 1.2f, bool release = true)
	{
		Finger(1200f, TouchPhase.Began, att);
		for (int i = 1; i <= 4; i++) Finger(1200f - pull * i / 4, TouchPhase.Moved, att);
		for (float t = 0f; t < hold; t += EngineLoop.FrameTime) Finger(1200f - pull, TouchPhase.Stationary, att);
		if (release) Finger(1200f - pull, TouchPhase.Ended, att);
	}

	/// <summary>Clicks the Next button of the results board on screen.</summary>
	protected static void Next(string board = "phb_S(Clone)")
	{
		GameObject.Find(board).transform.Find("Camera/Panel_BR/NextButton").GetComponent<UIButton>().OnClick();
		EngineLoop.Tick();
	}
}
