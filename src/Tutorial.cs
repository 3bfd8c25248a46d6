/*
 * OnEnable freezes time and starts one looping demo chosen by exact GameObject name, so an object
 * with any other name only freezes time. Each demo looks up named children once, then repeats a
 * pass forever. A pass resets their positions and visibility, shows the finger, presses it by
 * shrinking then restoring its scale, moves pieces with iTween set to ignore the time scale, and
 * waits. Time.timeScale is shared state: this component holds it at 0 every frame and sets it back
 * to 1, with the game state, when disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pauses the game while a tutorial overlay is active and loops a finger animation that shows how
/// one special block is used. The loops run even though time is frozen, because their waits and
/// moves below run on real time.
/// </summary>
public class Tutorial : MonoBehaviour {	
	
	public Tutorial(){}
	
	// Use this for initialization
	void Start () {	
	}
	
	void OnEnable()
	{
		// Set before the coroutines start, which is why every wait and move in them uses real time
		// rather than scaled time.
		Time.timeScale = 0;
		if(name == "TutBomb")
		{
			StartCoroutine(TutorialBomb());
		}
		if(name == "TutColorBomb")
		{
			StartCoroutine(TutorialColorBomb());
		}
		if(name == "TutSpider")
		{
			StartCoroutine(TutorialSpider());
		}
		if(name == "TutClock")
		{
			StartCoroutine(TutorialClock());
		}
		if(name == "TutDestroy2")
		{
			StartCoroutine(TutorialDestroy2());
		}
		if(name == "TutPush")
		{
			StartCoroutine(TutorialPush());
		}
	}
	
	/// <summary>
	/// Hands control back to gameplay and unfreezes time whenever the overlay is hidden or
	/// destroyed, which also stops its coroutines.
	/// </summary>
	void OnDisable()
	{
		GamePlay.currentState = GameState.Playing;
		Time.timeScale = 1;
	}
	IEnumerator TutorialPush()
	{
		float timer = 0f;
		// transform.Find returns null for a missing child, so each named child must exist or
		// .gameObject throws and the demo never starts.
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		GameObject blocks = transform.Find("Blocks").gameObject;
		GameObject blocks2 = transform.Find("Blocks2").gameObject;
		while(true)
		{
			blocks.SetActive(true);
			finger.SetActive(true);
			// Stops any move left from the previous pass before positions are reset, so a
			// still-running tween cannot overwrite them.
			iTween.Stop(blocks);
			iTween.Stop(blocks2);
			blocks2.transform.localPosition = new Vector3(0,591.77f,0);
			blocks.transform.localPosition = Vector3.zero;
			timer = 1f;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			// Press: shrinks by 10 on every axis for 0.3 s, then the next step adds the same 10
			// back, so repeated passes do not drift in scale.
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			// timer still holds 0.3 here, so the blocks slide to x -0.4 in 0.3 s; only the x axis
			// is animated.
			iTween.MoveTo(blocks, iTween.Hash("x", -0.4f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(0.3f);
			// Blocks2 then moves to y 0 in 0.5 s, and the 2 s wait lets it finish before the next
			// pass returns it to 591.77.
			iTween.MoveTo(blocks2, iTween.Hash("y", 0f, "loopType", iTween.LoopType.none, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(2);
		}
	}
	IEnumerator TutorialDestroy2()
	{
		float timer = 0f;
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		GameObject blocks = transform.Find("Blocks").gameObject;
		while(true)
		{
			blocks.SetActive(true);
			finger.SetActive(true);
			timer = 1f;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			// Hiding the blocks after the press shows them cleared; the next pass shows them again
			// after the 1 s wait.
			blocks.SetActive(false);
			
			yield return new WaitForSecondsRealtime(1f);
		}
	}
	IEnumerator TutorialClock()
	{
		float timer = 0f;
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		GameObject blocks = transform.Find("Blocks").gameObject;
		GameObject arrow = pumkin.transform.Find("Arrow").gameObject;		
		while(true)
		{
			// Re-attaches the blocks to this object and recentres them at the start of each pass.
			blocks.transform.parent = transform;
			blocks.transform.localPosition = Vector3.zero;
			finger.SetActive(true);
			pumkin.SetActive(true);
			timer = 1f;
			finger.transform.localPosition = new Vector3(-32,15,0);
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			// A 5 s hold before the demo repeats.
			yield return new WaitForSecondsRealtime(5f);
		}
	}
	IEnumerator TutorialSpider()
	{
		float timer = 0f;
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		GameObject blocks = transform.Find("Blocks").gameObject;
		while(true)
		{
			// Undoes the re-parenting at the end of the previous pass, which moved the blocks
			// under the pumpkin.
			blocks.transform.parent = transform;
			blocks.transform.localPosition = Vector3.zero;
			pumkin.GetComponent<UISprite>().spriteName = "tutorial_block_spider";
			// MakePixelPerfect resizes the sprite to the new sprite's own pixel size after the
			// swap.
			pumkin.GetComponent<UISprite>().MakePixelPerfect();
			finger.SetActive(true);
			pumkin.SetActive(true);
			iTween.Stop(pumkin);
			// Setting from.x and to.x to the same value keeps the tween from moving the pumpkin
			// sideways.
			pumkin.GetComponent<TweenPosition>().from.x = 259.12f;
			pumkin.GetComponent<TweenPosition>().to.x = 259.12f;
			pumkin.transform.localPosition = new Vector3(259.12f,-63.42f,0);
			// One frame passes before the blocks are shown again.
			yield return new WaitForEndOfFrame();
			transform.Find("Blocks").gameObject.SetActive(true);
			timer = 1f;
			finger.transform.localPosition = new Vector3(210,15,0);
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 1;
			// The finger slides to x -0.2 over 1 s, then presses a second time.
			iTween.MoveTo(finger, iTween.Hash("x", -0.2f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			pumkin.GetComponent<UISprite>().spriteName = "tutorial_block_spider_02";
			pumkin.GetComponent<UISprite>().MakePixelPerfect();
			pumkin.transform.localPosition = new Vector3(-90,-63.42f,0);
			// Disabled so the tween stops setting the position written just above.
			pumkin.GetComponent<TweenPosition>().enabled = false;
			yield return new WaitForSecondsRealtime(0.1f);
			timer = 1;
			iTween.MoveTo(pumkin, iTween.Hash("y", 1.2f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			// Parented to the pumpkin so the blocks rise with it during its 1 s move to y 1.2.
			blocks.transform.parent = pumkin.transform;
			yield return new WaitForSecondsRealtime(1f);
		}
	}
	IEnumerator TutorialColorBomb()
	{
		float timer = 0f;
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		GameObject blocks = transform.Find("Blocks").gameObject;
		while(true)
		{
			blocks.transform.localPosition = Vector3.zero;
			finger.SetActive(true);
			pumkin.SetActive(true);
			// Pins the pumpkin's tween at x 259.12, where each pass starts it.
			pumkin.GetComponent<TweenPosition>().from.x = 259.12f;
			pumkin.GetComponent<TweenPosition>().to.x = 259.12f;
			pumkin.transform.localPosition = new Vector3(259.12f,-63.42f,0);
			transform.Find("Blocks").gameObject.SetActive(true);
			transform.Find("BlocksRed").gameObject.SetActive(true);
			timer = 1f;
			finger.transform.localPosition = new Vector3(210,15,0);
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 1;
			// Moves the finger diagonally to x -0.5, y -0.1 in 1 s.
			iTween.MoveTo(finger, iTween.Hash("x", -0.5f, "y", -0.1f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			// Retargets both tween ends to x -181.09 for the second before the pumpkin is hidden.
			pumkin.GetComponent<TweenPosition>().from.x = -181.09f;
			pumkin.GetComponent<TweenPosition>().to.x = -181.09f;
			
			yield return new WaitForSecondsRealtime(1f);
			pumkin.SetActive(false);
			transform.Find("BlocksRed").gameObject.SetActive(false);
			
			yield return new WaitForSecondsRealtime(1f);
			timer = 1;
			// The blocks drop to y -0.25 in 1 s; the reset at the top of the next pass puts them
			// back at local zero.
			iTween.MoveTo(blocks, iTween.Hash("y", -0.25f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(2f);
		}
	}
	IEnumerator TutorialBomb()
	{
		float timer = 0f;
		GameObject finger = transform.Find("Finger").gameObject;
		GameObject pumkin = transform.Find("Pumkin").gameObject;
		while(true)
		{
			finger.SetActive(true);
			pumkin.SetActive(true);
			pumkin.GetComponent<TweenPosition>().from.x = 259.12f;
			pumkin.GetComponent<TweenPosition>().to.x = 259.12f;
			pumkin.transform.localPosition = new Vector3(259.12f,-63.42f,0);
			transform.Find("Blocks").gameObject.SetActive(true);
			timer = 1f;
			finger.transform.localPosition = new Vector3(210,15,0);
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 1;
			iTween.MoveTo(finger, iTween.Hash("x", -0.5f, "loopType", iTween.LoopType.none, "time", timer, "easeType", iTween.EaseType.linear, "ignoreTimeScale", true));
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale-=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			timer = 0.3f;
			finger.transform.localScale+=Vector3.one*10;
			yield return new WaitForSecondsRealtime(timer);
			finger.SetActive(false);
			pumkin.GetComponent<TweenPosition>().from.x = -181.09f;
			pumkin.GetComponent<TweenPosition>().to.x = -181.09f;
			
			yield return new WaitForSecondsRealtime(1f);
			// The explosion is shown at the same moment the pumpkin and blocks are hidden.
			transform.Find("Explosion").gameObject.SetActive(true);
			pumkin.SetActive(false);
			transform.Find("Blocks").gameObject.SetActive(false);
			yield return new WaitForSecondsRealtime(1f);
		}
	}
	/// <summary>
	/// Runs after every Update, so if another script changes the time scale during a frame it is
	/// set back to 0; once disabled this stops, and the 1 from OnDisable holds.
	/// </summary>
	void LateUpdate()
	{
		Time.timeScale = 0;
	}
}
