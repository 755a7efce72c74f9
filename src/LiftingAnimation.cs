/*
 * Drives the lifting character's Animator: each public Is/Jerk2/LiftHigh method sets one animator
 * bool to true, SetLayer picks the single active layer, and Reset clears all those bools.
 */
using UnityEngine;

public class LiftingAnimation : MonoBehaviour {

	// 该脚本控制着挺举动画的过渡
	private Animation ani;
	public Animator amt;

	public GameObject barbellParent;
	public int isLiftHashName;

	void Awake()
	{
		// Replaces any Inspector value of amt with this object's Animator, which every method
		// relies on.
		amt = GetComponent<Animator>();
	}
	public void IsJerk()
	{
		amt.SetBool("isJerk",true);
	}
	public void IsReady()
	{
		amt.SetBool("isReady",true);
	}
	public void IsLift()
	{
		amt.SetBool("isLift",true);
	}
	public void IsSnatch()
	{
		amt.SetBool("isSnatch",true);
	}

	// 挺飘逸
	public void Jerk2()
	{
		amt.SetBool("jerk2",true);
	}

	public void LiftHigh()
	{
		amt.SetBool("liftHigh",true);
	}
	public void IsWin()
	{
        amt.SetBool("isWin", true);
	}
	public void IsFail()
	{
        amt.SetBool("isFail", true);
	}

	public void SetLayer(int lm){
		//随着动作不同，更换动画分层
		for (int i=0;i<amt.layerCount;i++)
		{
			amt.SetLayerWeight(i,0);
		}
		amt.SetLayerWeight(lm,1);//传入的数字只能在分层个数内进行设置，不然会出错。从0开始
	}

	public void Reset()
	{
		amt.SetBool("isLift",false);
		amt.SetBool("isReady",false);
		amt.SetBool("isFail",false);
		amt.SetBool("isWin",false);
		amt.SetBool("jerk2",false);
		amt.SetBool("isSnatch",false);
		amt.SetBool("isJerk",false);
		amt.SetBool("liftHigh",false);
	}

}
