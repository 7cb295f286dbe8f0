using UnityEngine;

public class MainView : BaseView {
    public MainView()
    {
    }
}
