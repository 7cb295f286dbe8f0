/// <summary>
/// The stats a buff raises or lowers (RoleBuffEffectSnap.ups and downs hold them as bits, which
/// ConfigClass.GetAttrText turns into texts). None is no stat at all.
/// </summary>
public enum PropertyIntervene
{
    None = 0
}
