/*
 * String constants naming the default and wds custom types.
 */
using UnityEngine;

public class CuostomType {
    public const string DEFAULT = "default";
    public const string WDS = "wds";
}
