/*
 * Keeps a tile's byte grid coordinates with an optional Image and Text, and offers helpers to
 * compare position, copy the image's anchored position and recolor, each doing nothing when its
 * component is missing.
 */
using UnityEngine;
using UnityEngine.UI;

using UtilSys;

// 땅 하나의 데이터
public class MiniPtr
{
	public byte x, y;
	public Image img;
	public Text txt;
	
	public MiniPtr( byte _x, byte _y, Image _img, Text _txt )
	{
		x = _x;
		y = _y;
		img = _img;
		txt = _txt;
	}
	
	public void CopyToImgPos( RectTransform rt )
	{
		// A Unity component tests false when null or destroyed, so rt keeps its position in that
		// case.
		if( img )
			rt.anchoredPosition = img.rectTransform.anchoredPosition;
	}
	
	public bool IsEqualPos( byte _x, byte _y )
	{
		return ( x == _x && y == _y );
	}
	
	public void SetImgColor(Color col)
	{
		if( img ) img.color = col;
	}
	
	public void SetTextColor(Color col)
	{
		if ( txt ) txt.color = col;
	}
}
