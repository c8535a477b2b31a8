/*
 * Three-vs-three result popup. Init picks two subtitles from the line id and from whether
 * opponents are passed, then shows those opponents as a row of 200 by 200 tinted icons.
 * InitOnlyEnemyesSvara is the variant for when only opponents are involved. Closing unpauses,
 * hides the popup and requests an interstitial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThreeVsThreePopUp : MonoBehaviour {

	public Text SubTitleOne;
	public Text SubTitleTwo;

	public Transform HorizontalList;

    /// <summary>
    /// Both subtitles are fixed texts; the list only drives the icon row, and null leaves it empty.
    /// </summary>
    public void InitOnlyEnemyesSvara(List<Enemy> enemyes)
    {
		foreach (Transform child in HorizontalList)
		{
			Destroy(child.gameObject);
		}
        SubTitleOne.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_svara);
        SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title_only_enemyes);

        foreach (Transform child in HorizontalList)
        {
            Destroy(child.gameObject);
        }
        if (enemyes != null)
        {
            foreach (var enemy in enemyes)
            {
                GameObject go = new GameObject("renderer", typeof(Image), typeof(LayoutElement));
                go.transform.SetParent(HorizontalList, false);

                LayoutElement le = go.GetComponent<LayoutElement>();
                le.preferredHeight = 200;
                le.preferredWidth = 200;

                Image image = go.GetComponent<Image>();
                image.sprite = enemy.GetIconSprite();
                image.preserveAspect = true;
                image.color = new Color32(112, 55, 15, 255);
            }
        }
    }

	/// <summary>
	/// Example: Init(2, an empty list) shows gamewindow_3v3_subtitle_1 followed by "2", with
	/// gamewindow_3v3_subsubtitle_4 below.
	/// </summary>
	public void Init(int lineId, List<Enemy> enemyes)
	{
		foreach (Transform child in HorizontalList)
		{
			Destroy(child.gameObject);
		}
		// Count is read here, before the null check further down, so Init needs a non-null list.
		if (enemyes.Count > 0 && lineId == -1)
		{
			SubTitleOne.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_svara);
			SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title_me_and_enemyes);
		}
		else if(enemyes.Count > 0)
		{
			// The line number is appended directly after the localized text.
			SubTitleOne.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subtitle) + lineId;
		
			if (lineId == 1)
			{
				SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_1);
			}
			else if(lineId == 2)
			{
				SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_2);
			}
			else
			{
				// Ids other than 1 and 2 reuse the line-1 text; the no-opponent branch does the
				// same with text 3.
				SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_1);
			}
		}
		else
		{
			SubTitleOne.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subtitle_1) + lineId;

		    if (lineId == 1)
		    {
		        SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_3);
		    }
		    else if (lineId == 2)
		    {
		        SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_4);
		    }
			else
			{
				SubTitleTwo.text = GameLanguage.GetText(GameLange.gamewindow_3v3_subsubtitle_3);
			}
		}

		foreach (Transform child in HorizontalList)
		{
			Destroy(child.gameObject);
		}
		if (enemyes != null)
		{
			foreach (var enemy in enemyes)
			{
				GameObject go = new GameObject("renderer", typeof(Image), typeof(LayoutElement));
				go.transform.SetParent(HorizontalList, false);

				LayoutElement le = go.GetComponent<LayoutElement>();
				le.preferredHeight = 200;
				le.preferredWidth = 200;

				Image image = go.GetComponent<Image>();
				image.sprite = enemy.GetIconSprite();
				image.preserveAspect = true;
				image.color = new Color32(112, 55, 15, 255);
			}
		}
    }

    /// <summary>
    /// Hides rather than destroys the popup, so the same instance is reused by the next Init.
    /// </summary>
    public void handler_closeButton()
    {
        GameWindow.IsPaused = false;
        gameObject.SetActive(false);
        FyberPluginScript.Instance.ShowInterstetial();
    }
}
