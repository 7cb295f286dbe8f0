/*
 * Marker attributes read by reflection from controller and view types; PrefabAttr supplies the
 * prefab path that EasyBaseController.DoInit uses instead of the name-based one.
 */
using System;

public class PrefabAttr : Attribute
{
    public PrefabAttr(string path)
    {
        Path = path;
    }

    public string Path { get; set; }
}

public class NoStaticTop:Attribute
{
     
}


public class NoLoadingShow : Attribute
{
    /// <summary>
    /// Named int values for the optional constructor argument.
    /// </summary>
    public const int NO_LOADING = 0;
    public const int HARD_TURN = 1;
    private int i;
    public NoLoadingShow()
    {
    }

    public NoLoadingShow(int i)
    {
        this.i = i;
    }
    public string Path { get; set; }
}

public class NoBackAppearEffect : Attribute
{
   
} 
