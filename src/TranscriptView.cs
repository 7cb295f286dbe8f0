/*
 * The return button opens the game mode screen as the next module.
 */
using UnityEngine;

//副本界面（已启用）
public class TranscriptView : BaseView
{
    public void OnReturnClick()
        {
            UIManager.instance.NextMoudle(new GameModelController());
        }
  
}
