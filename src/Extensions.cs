/*
 * Lays out the first six children of a turntable RectTransform as slots 60 degrees apart,
 * clockwise from the top. It then spins the turntable with a DOTween rotation and returns the slot
 * it stops on. The caller picks either a fixed slot or a random angle, and can pass sprites and a
 * completion callback.
 */
using System;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public static class Extensions
{
  public static int StartTurn(this RectTransform transTurntableTrans,float distance,
      float time,bool isRange,int rangeNum,TweenCallback callback = null,params Sprite[] sprites)
    {
		// The radius is a fraction of the turntable's own width: distance 0.4 on a 500-wide wheel
		// gives 200, which puts slot 1 at (173.2, 100).
		float oldX= transTurntableTrans.sizeDelta.x;
		for (int i = 0; i < 6; i++)
		{

			Image item = transTurntableTrans.GetChild(i).GetComponent<Image>();

			// A non-empty sprite array must hold at least six entries, one per slot; an empty one
			// clears every override.
			if (sprites.Length!=0)
			{
				item.overrideSprite = sprites[i];

			}
			else
			{
				item.overrideSprite = null;

			}


			//设置半径距离
			if (distance!=0)
			{
				// Zero distance leaves the slots where they already are.
				float currDis = distance * oldX;

				switch (i)
				{
					case 0:
						item.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, currDis, 0);

						break;
					case 1:

						item.GetComponent<RectTransform>().anchoredPosition = new Vector3((currDis *  Mathf.Sqrt(3)) / 2, (currDis ) / 2, 0);
		
						break;
					case 2:
				
						item.GetComponent<RectTransform>().anchoredPosition = new Vector3((currDis *  Mathf.Sqrt(3))/ 2, -(currDis ) / 2, 0);
						break;
					case 3:

						item.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -currDis , 0);
						break;
					case 4:

						item.GetComponent<RectTransform>().anchoredPosition = new Vector3(-currDis / 2 *  Mathf.Sqrt(3), -currDis / 2, 0);
						break;
					case 5:

						item.GetComponent<RectTransform>().anchoredPosition = new Vector3(-currDis / 2 *  Mathf.Sqrt(3), currDis / 2, 0);
						break;
				}

				Debug.Log(item.GetComponent<RectTransform>().anchoredPosition.magnitude);
			}


			//缩放
			item.preserveAspect = true;

			item.transform.eulerAngles = new Vector3(0, 0, -i * 60);
		}



		float zAgee = 0;
		int currNum = 0;
		if (isRange)
		{
			// 1800 is five full turns. Adding rangeNum*60 counter-clockwise brings slot rangeNum,
			// which sits 60*rangeNum degrees clockwise from the top, up to the top. FastBeyond360
			// keeps the full turns.
			zAgee = 1800 + rangeNum*60;
		}
		else
		{
			currNum = UnityEngine.Random.Range(0, 360);
			zAgee = 1800 + currNum;
		}


			  
	  
		transTurntableTrans.DOLocalRotate(new Vector3(0f, 0f, zAgee), time,RotateMode.FastBeyond360).OnComplete(callback);
		if (isRange)
		{
			return rangeNum;
		}
		// A random angle maps to the slot whose centre is nearest, e.g. 185 gives 3 and 350 gives 0.
		return (currNum + 30) / 60 % 6;
	}
}
