/*
 * One row of the award list: shows a rank or rank range for its bracket and a grid of award items
 * cloned from a template.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组队战
/// </summary>
public class TeamBattle_AwardItem : MonoBehaviour
{
  public UILabel rankLabel;
  public UISprite rankSprite;
  public PropItem propItem;
  public UIGrid grid;

  //设置各项
  public void SetItem(int start, int end, List<Award> awardList)
  {
    // start is exclusive and end inclusive: (3, 10) shows a 4-10 range with a suffix, and (4, 5)
    // shows just 5.
    string rank = end - start == 1 ? end.ToString() : start + 1 + "-" + end + "名";
    // Brackets ending at 3 or less show a sprite named after end instead of the text.
    if (end <= 3)
    {
      rankSprite.spriteName = "rank" + end;
      rankSprite.gameObject.SetActive(true);
    }
    else
    {
      rankLabel.text = rank;
      rankLabel.gameObject.SetActive(true);
    }
    SetPanel(awardList);
  }

  //奖励面板
  private void SetPanel(List<Award> list)
  {
    // Each award gets its own clone of propItem with its texture and click handler.
    for (int i = 0; i < list.Count; i++)
    {
      GameObject obj = NGUITools.AddChild(grid.gameObject, propItem.gameObject);
      PropItem prop = obj.GetComponent<PropItem>();
      prop.InitTexture(list[i]);
      DataHelper.BindOnClickItem(list[i], obj);
      obj.SetActive(true);
    }
  }
}
