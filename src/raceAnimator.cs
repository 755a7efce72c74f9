/*
 * Drives one runner's visuals by pairing an Animator (am), whose bool parameters choose poses,
 * with the legacy "run" clip (at), whose playback speed sets how fast the runner appears to move.
 * raceManager sets playerStay and calls the state methods as the race moves from ready to run,
 * tired, false start, win or fail. Update watches the "qiangpao" Animator state and, when it
 * completes, hands control back through raceManager.FinishQiaoPao. Reset puts both animation
 * systems and the stays back to their starting values so a retry can begin.
 */
using UnityEngine;
using System.Collections;

public class raceAnimator : MonoBehaviour {

	public Animator am;
	public Animation at;
	public bool finishQiangpao;
	float r;
	public raceManager.RaceStay playerStay;
	public raceManager.RaceStay lastStay;
	public bool finished;
	public GameObject expressionPrefab;
	public GameObject expressionParent;
	public GameObject expression;
	public GameObject flashEffects;
	public GameObject effects;
	public AudioSource effectsAudio;
	void Awake(){
		am = GetComponent<Animator>();
		r = Random.Range(0.112f,0.226f);
		// The expression object is built only when none was assigned, and every ep child starts
		// hidden; raceManager later shows them by index.
		if(expression == null){
			expression = Instantiate(expressionPrefab) as GameObject;
			expression.transform.parent = expressionParent.transform;
			expression.transform.localPosition = Vector3.zero;
			for(int i =0; i < expression.GetComponent<ExpressinManager>().ep.Length; i++){
				expression.GetComponent<ExpressinManager>().ep[i].SetActive(false);
			}
		}
	}
	public void IsReady(){
		am.SetBool("isReady",true);
		// Speed 0 freezes the run clip so the runner stands still until IsReadyRun sets it to 1.
		at["run"].speed = 0f;
	}
	public void IsReadyRun(){
		// The bool guard keeps a repeated call from dropping the clip back to 1 after RunSpeed or
		// DdhSkill has raised it.
		if(!am.GetBool("isReadyrun")){
			am.SetBool("isReadyrun",true);
			at["run"].speed = 1f;
		}
	}
	public void DdhSkill(){
		at["run"].speed = 1.3f;
	}
	public void IsTired(){
		if(!am.GetBool("isTired")){
			am.SetBool("isTired",true);
		}
		// Comparing first means the clip is pinned at 0.5 and the Animator at normal speed only
		// once, not on every call.
		if(at["run"].speed != 0.5f){
			at["run"].speed = 0.5f;
			am.speed = 1f;
		}
	}
	public void RunSpeed(float runSpeed,float stepSpeed){
		// Both values are written only when the clip speed differs, so a call with the same
		// runSpeed but a new stepSpeed leaves am.speed unchanged.
		if(at["run"].speed != runSpeed){
			at["run"].speed =runSpeed;
			am.speed = stepSpeed;
		}
	}
	public void NoTired(){
		if(am.GetBool("isTired")){
			am.SetBool("isTired",false);
		}
	}
	public void IsStartFail(){
		// Setting isover ends raceManager's RandomNpcAtt and Runing loops.
		FindObjectOfType<raceManager>().isover = true;
		// After this runner's false-start animation has finished, a later call only sets isover.
		if(finishQiangpao){
			return;
		}
		am.SetBool("isQiangpao",true);
		IsReadyRun();
	}
	public void NotStartFail(){
		if(am.GetBool("isQiangpao")){
			am.SetBool("isQiangpao",false);
			IsReadyRun();
		}
	}
	public void IsWin(){
		am.SetBool("isWin",true);
	}
	public void IsFail(){
		am.SetBool("isFail",true);
	}
	public void IsRestart(){
		am.SetBool("isRestart",true);
	}
	public void Reset(){
		at["run"].time = 0f;
		at["run"].speed = 0f;
		am.SetBool("isReady",false);
		am.SetBool("isReadyrun",false);
		am.SetBool("isTired",false);
		am.SetBool("isQiangpao",false);
		am.SetBool("isWin",false);
		am.SetBool("isFail",false);
		// Play switches straight to "DF" instead of waiting on transitions from the bools just
		// cleared.
		am.Play("DF");
		finished = false;
		playerStay = raceManager.RaceStay.none;
		lastStay = raceManager.RaceStay.none;
		if(expression != null){
			for(int i =0; i < expression.GetComponent<ExpressinManager>().ep.Length; i++){
				expression.GetComponent<ExpressinManager>().ep[i].SetActive(false);
			}
		}
	}
	public void Init(){
		playerStay = raceManager.RaceStay.none;
	}
	public void Ending(){
		// A random 2.5 to 6 second delay passes before the runner starts slowing.
		float t = Random.Range(2.5f,6f);
		StartCoroutine(SpeedDown(t));
	}
	IEnumerator SpeedDown(float t){
		yield return new WaitForSeconds(t);
		// Speed drops by 0.005 each step, so from 1.0 it takes 200 steps to reach 0; only then is
		// the win or fail pose chosen from playerStay, and other stays stop with no pose.
		while(at["run"].speed > 0f){
			at["run"].speed -= 0.005f;
			yield return new WaitForSeconds(0.01f);
			if(at["run"].speed <= 0f){
				at["run"].speed = 0f;
				if(playerStay == raceManager.RaceStay.win){
					IsWin();
				}
				if(playerStay == raceManager.RaceStay.fail){
					IsFail();
				}
				break;
			}
		}
	}
	public void PlayRunning(){
		StartCoroutine("Runing");
	}
	IEnumerator Runing(){
		while(true){
			// Checked every 0.1 s: at clip speed 1.2 or more the flash effect is spawned once and
			// the win audio started, and below 1.2 the effect is destroyed.
			if(at["run"].speed >= 1.2f){
				if(effects == null){
					effects = Instantiate(flashEffects) as GameObject;
					effects.transform.parent = transform;
					effects.transform.localPosition =new Vector3(-0.0009f,-0.025f,0.0964f);
					effects.transform.localRotation = Quaternion.Euler(-90,90,0);
					effects.transform.localScale = Vector3.one;
					if(!AudioManager.instance.winAS.isPlaying){
						AudioManager.instance.winAS.Play();
					}
				}
			}
			else{
				if(effects != null){
					DestroyImmediate(effects);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	void Update () {
		if(finished){
			StopCoroutine("Runing");
			return;
		}
		if(playerStay == raceManager.RaceStay.qiangpao){
			if(am.GetCurrentAnimatorStateInfo(0).IsName("qiangpao")){
				// The run clip slows as the false-start clip plays: at normalizedTime 0.25 it runs
				// at 0.75, near the end at about 0.01.
				at["run"].speed = 1f - am.GetCurrentAnimatorStateInfo(0).normalizedTime;
				// The finishQiangpao flag makes FinishQiaoPao fire once per false start, and
				// finished then stops this check and the Runing coroutine.
				if(am.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && !finishQiangpao){
					at["run"].speed = 0f;
					finishQiangpao = true;
					FindObjectOfType<raceManager>().FinishQiaoPao();
					finished = true;
				}
			}
		}
	}
}
