using UnityEngine;
public class tk2dSprite : MonoBehaviour {}
public class tk2dClippedSprite : tk2dSprite {}
