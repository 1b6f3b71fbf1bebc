/*
 * Shows a combo count of two or more as up to four digit sprites plus a combo label, centred by
 * digit count, and shakes the widget briefly after each update. changeTheCombo does the work. The
 * first time the count passes the target in entry 2 of MissionManager._CurMissionDatas, it floats
 * a one-time badge. It then splits the count into digits, picks a layout and sprites, and starts
 * the shake that Update plays out. ChangeThePerfect switches the sprite name prefixes,
 * resetAllData hides everything and re-arms the badge, and HideCombo makes the widget transparent
 * until the next update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using DG.Tweening;
public class ComboControl : MonoBehaviour
{
	/// <summary>
	/// Digit images from thousands to ones, found in Start; every method that uses them needs Start
	/// to have run first.
	/// </summary>
	Transform qian;
	Transform bai;
	Transform shi;
	Transform ge;

	public Transform ComboTransform;
	public GameObject reachPrefabs;
	/// <summary>
	/// Anchored x positions for each layout, one entry per shown digit, each set centred on zero
	/// with digits about 150 units apart, e.g. two digits sit at -75.5 and 75.5.
	/// </summary>
	float[] qianweiVec = new float[] { -225.5f, -75.5f, 75.5f, 225.5f };
	float[] baiweiVec = new float[] { -150, 0, 150 };
	float[] shiweiVec = new float[] { -75.5f, 75.5f };
	float[] geweiVec = new float[] { 0 };
	/// <summary>
	/// Lets the reach badge play once; only resetAllData sets it back to true.
	/// </summary>
	bool isFirstComplete = true;
	Vector3 beginPoint;
	float curtime;
	public float _strengthX;
	public float _strengthY;
	public float _duration;
	bool isShake;
	/// <summary>
	/// A digit sprite name is crackPath plus the digit, e.g. "number_7"; the label name is combostr
	/// plus "combo".
	/// </summary>
	string crackPath = "number_";
	string combostr = "click_";

	// Use this for initialization
	void Start ()
	{
		// Without a slash in the name, Transform.Find only searches direct children, so these must
		// be immediate children with exactly these names.
		qian = transform.Find ("qian");
		bai = transform.Find ("bai");
		shi = transform.Find ("shi");
		ge = transform.Find ("ge");

	}

	public void resetAllData ()
	{
		qian.gameObject.SetActive (false);
		bai.gameObject.SetActive (false);
		shi.gameObject.SetActive (false);
		ge.gameObject.SetActive (false);
		ComboTransform.gameObject.SetActive (false);
		isFirstComplete = true;
	}

	/// <summary>
	/// Only sprites loaded by later changeTheCombo calls use the new prefixes; digits already on
	/// screen keep theirs.
	/// </summary>
	public void ChangeThePerfect (bool isChange)
	{
		if (isChange) {
			crackPath = "perfect_number_";
			combostr = "perfect_click_";
		} else {
			crackPath = "number_";
			combostr = "click_";
		}
	}

	public void changeTheCombo (int combonumber)
	{
		// The target is parsed from text on every call, and int.Parse throws if it is not a whole
		// number. The test is strictly greater, so a target of 20 fires at 21.
		if (MissionManager._CurMissionDatas [2].CompleteNumber != null) {
			int comboTarget = int.Parse (MissionManager._CurMissionDatas [2].CompleteNumber);
			if (combonumber > comboTarget && isFirstComplete) {
				isFirstComplete = false;
				// Parenting the badge to this widget's parent keeps it out of the shake; it starts
				// at a fixed anchored point.
				GameObject clickImage = Instantiate (reachPrefabs, Vector3.zero, Quaternion.identity);
				clickImage.transform.SetParent (this.transform.parent);
				clickImage.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-213f, 263f, 0);
				clickImage.transform.localScale = new Vector3 (1, 1, 1);
				// The fade and the 200-unit rise both start at time 0 and last 2 seconds, so they
				// play together; the badge is destroyed when the sequence completes.
				Sequence clickSequence = DOTween.Sequence ();
				clickSequence.Append (
                    clickImage.GetComponent<Image> ().DOFade (0, 2f)
					.SetEase (Ease.Linear)
                );
				clickSequence.Insert (0, clickImage.transform.DOBlendableLocalMoveBy (new Vector3 (0, 200f, 0), 2f).SetEase (Ease.Linear)
				).OnComplete (() => {
					Destroy (clickImage.gameObject);
				});
			}

		}

		// Counts below 2 change nothing on screen, though the badge check above has already run.
		if (combonumber >= 2) {
		
		} else {
			return;
		}
		// Stops running tweens on the widget and its CanvasGroup and restores full opacity,
		// undoing HideCombo.
		transform.DOKill ();
		transform.GetComponent<CanvasGroup> ().DOKill ();
		transform.GetComponent<CanvasGroup> ().alpha = 1;
		int qianwei;
		int baiwei;
		int shiwei;
		int gewei;
		// Below 100, baiwei is 0 and shiwei is the tens digit, so 47 gives 0, 4, 7. From 1000 the
		// next block recomputes every place, so 1234 gives 1, 2, 3, 4. Otherwise qianwei is 0, so
		// 305 gives 3, 0, 5.
		if (combonumber >= 100) {
			baiwei = combonumber / 100;
			shiwei = combonumber / 10 % 10;
			gewei = combonumber % 10;
		} else {
			baiwei = combonumber / 100;
			shiwei = combonumber / 10;
			gewei = combonumber % 10;
		}
		if (combonumber >= 1000) {
			qianwei = combonumber / 1000;
			baiwei = combonumber / 100 % 10;
			shiwei = combonumber / 10 % 10;
			gewei = combonumber % 10;
		} else {
			qianwei = 0;
		}
		// The first non-zero leading place picks the layout, and inner zeros such as the one in
		// 305 still show as a 0 sprite.
		if (qianwei > 0) {
			qian.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (qianweiVec [0], 0f, 0f);
			bai.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (qianweiVec [1], 0f, 0f);
			shi.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (qianweiVec [2], 0f, 0f);
			ge.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (qianweiVec [3], 0f, 0f);

			StringBuilder sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (qianwei);
			qian.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			qian.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (baiwei);
			bai.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			bai.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (shiwei);
			shi.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			shi.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (gewei);
			ge.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			ge.GetComponent<Image> ().SetNativeSize ();
			qian.gameObject.SetActive (true);
			bai.gameObject.SetActive (true);
			shi.gameObject.SetActive (true);
			ge.gameObject.SetActive (true);
			ComboTransform.gameObject.SetActive (true);
			transform.DOKill ();
		} else if (baiwei > 0) {
			bai.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (baiweiVec [0], 0f, 0f);
			shi.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (baiweiVec [1], 0f, 0f);
			ge.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (baiweiVec [2], 0f, 0f);

			StringBuilder sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (baiwei);
			bai.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			bai.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (shiwei);
			shi.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			shi.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (gewei);
			ge.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			ge.GetComponent<Image> ().SetNativeSize ();
			qian.gameObject.SetActive (false);
			bai.gameObject.SetActive (true);
			shi.gameObject.SetActive (true);
			ge.gameObject.SetActive (true);
			ComboTransform.gameObject.SetActive (true);
			transform.DOKill ();
		} else if (baiwei == 0 && shiwei > 0) {
			shi.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (shiweiVec [0], 0f, 0f);
			ge.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (shiweiVec [1], 0f, 0f);

			StringBuilder sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (shiwei);
			shi.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			shi.GetComponent<Image> ().SetNativeSize ();

			sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (gewei);
			ge.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			ge.GetComponent<Image> ().SetNativeSize ();
			// At two digits the thousands and hundreds sprites are hidden, so a value left from a
			// larger combo does not show.
			qian.gameObject.SetActive (false);
			bai.gameObject.SetActive (false);
			shi.gameObject.SetActive (true);
			ge.gameObject.SetActive (true);
			ComboTransform.gameObject.SetActive (true);
			transform.DOKill ();
		} else if (baiwei == 0 && shiwei == 0 && gewei > 0) {
			StringBuilder sb = new StringBuilder ();
			sb.Append (crackPath);
			sb.Append (gewei);
			ge.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (sb.ToString ());
			ge.GetComponent<Image> ().SetNativeSize ();
			ge.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (geweiVec [0], 0f, 0f);
			qian.gameObject.SetActive (false);
			bai.gameObject.SetActive (false);
			shi.gameObject.SetActive (false);
			ge.gameObject.SetActive (true);
			ComboTransform.gameObject.SetActive (true);
		}
		StringBuilder combo = new StringBuilder ();
		combo.Append (combostr);
		combo.Append ("combo");
		ComboTransform.GetComponent<Image> ().sprite = UISpriteAltas.LoadGameSprite (combo.ToString ());
		// Each update restarts a 0.2-second shake of up to 5 units on each axis.
		RunOnceShakeAction (0.2f, 5, 5);
    
	}

	/// <summary>
	/// A call made during a running shake takes the already offset position as its base.
	/// </summary>
	public void RunOnceShakeAction (float duration, float strengthx, float strengthy)
	{
		
		this._strengthX = strengthx;
		this._strengthY = strengthy;
		this._duration = duration;
		isShake = true;
		curtime = 0;
		beginPoint = transform.localPosition;
	}
	// Update is called once per frame
	void Update ()
	{
		if (isShake) {
			// Each frame sets the position to beginPoint plus a fresh offset, so the shake does
			// not drift. The first frame that finds curtime past _duration ends the shake.
			if (curtime <= _duration) {
				curtime += Time.deltaTime;			
				float offsetX = fgRangeRand (-_strengthX, _strengthX);
				float offsetY = fgRangeRand (-_strengthY, _strengthY);
				Vector3 pos = beginPoint;
				pos.x += offsetX;
				pos.y += offsetY;
				transform.localPosition = pos;
			} else {
				isShake = false;
				curtime = 0;
				// The shake ends at the fixed anchored point (0, -240), not at beginPoint.
				this.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -240, 0);
			}
		}
	}

	float fgRangeRand (float min, float max)
	{
		// The int Range excludes 32767, so rand2 / 32767f is in [0, 1). For example, min -5, max 5
		// and rand2 16383 give about 0.
		int rand1 = Random.Range (0, 32767);
		int rand2 = Random.Range (0, 32767);
		float fRet = rand2 / 32767f;
		return (fRet * (max - min) + min);
	}

	public void HideCombo ()
	{
		// Only opacity changes and the digits stay active; the next changeTheCombo call with 2 or
		// more sets alpha back to 1.
		transform.GetComponent<CanvasGroup> ().alpha = 0;
	}
}
