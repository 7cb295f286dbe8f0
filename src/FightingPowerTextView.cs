/*
 * Animates one fighting-power change and then destroys itself. InitView stores the values and
 * picks up or down styling. A coroutine then waits a second, fades in both labels and counts the
 * total up in five steps. After another second the root fades out and the callback runs before
 * destruction.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class FightingPowerTextView : MonoBehaviour {

	public UILabel lbTotalPower;

	public UILabel lbAddPower;

	public UIFont redFont;

	public UIFont greenFont;

	public GameObject UpGameObject;

	public GameObject DownGameObject;

	public GameObject effect;

	private Action _back;

	private int _totalPower;

	private int _addPower;

	private bool _upOrDown = true;

	public void InitView(int totalPower,int addPower,Action back)
	{
		if(addPower == 0)return;
		_totalPower = totalPower;
		_addPower = addPower;
		_back = back;
		// Positive changes use the green font, the up marker and the effect; negative ones use the
		// red font and the down marker, with the effect hidden.
		_upOrDown = addPower > 0;
		ShowPanel();
	}

    private void ShowPanel()
    {
        lbAddPower.bitmapFont = _upOrDown ? greenFont : redFont;
        lbTotalPower.text = _totalPower.ToString();
        if (_upOrDown) 
        {
            UpGameObject.SetActive(true);
            effect.SetActive(true);
        } 
        else
        {
            DownGameObject.SetActive(true);
            effect.SetActive(false);
        }
        StartCoroutine(PlayTweenAnima());
    }

    private IEnumerator PlayTweenAnima()
    {
        yield return new WaitForSeconds(1);
        // For a drop the label shows the magnitude, e.g. -30 shows 30, and the count-up below
        // receives this positive value.
        int tempAddPower = _upOrDown ? _addPower : Math.Abs(_addPower);
        lbAddPower.text = tempAddPower.ToString();
        StartCoroutine(TotalTextAnima(tempAddPower));

        TweenAlpha tweenAlphaadd = lbAddPower.GetComponent<TweenAlpha>();
        tweenAlphaadd.from = 0;
        tweenAlphaadd.to = 1;
        tweenAlphaadd.duration = 0.3f;
        tweenAlphaadd.PlayForward();

        TweenAlpha tweenAlphatotal = lbTotalPower.GetComponent<TweenAlpha>();
        tweenAlphatotal.from = 0;
        tweenAlphatotal.to = 1;
        tweenAlphatotal.duration = 0.3f;
        tweenAlphatotal.PlayForward();
    }

    private IEnumerator TotalTextAnima(int addPower)
    {
        int times = 5; //分成几次增加
        // Step size is a fifth plus the remainder: for 12, 12/5 + 12%5 = 4. The label shows
        // total+4, +8, +12, +16, and on the fifth tick it is overwritten with exactly total+12.
        int partNum = addPower/times + addPower%times; //分段增加
        int tempTotal = _totalPower;
        for(int i = 0;i<times;i++)
        {
            yield return new WaitForSeconds(0.05f);
            tempTotal = tempTotal + partNum;
            lbTotalPower.text = tempTotal.ToString();
            if (i == times - 1)
            {
                lbTotalPower.text = (_totalPower + _addPower).ToString();
            }
        }
        yield return new WaitForSeconds(1);
        HideAndDestroy();
    }

    private void HideAndDestroy()
    {
        // Needs a TweenAlpha on the root object. Its finished callback runs the stored callback,
        // stops this view's coroutines and destroys the popup.
        TweenAlpha tweenAlphatotal = gameObject.GetComponent<TweenAlpha>();
        tweenAlphatotal.from = 1;
        tweenAlphatotal.to = 0;
        tweenAlphatotal.duration = 0.1f;
        tweenAlphatotal.AddOnFinished(() =>
        {
            if (_back != null)_back();
            this.StopAllCoroutines();
            Destroy(gameObject);
        });
        tweenAlphatotal.PlayForward();
    }
}
