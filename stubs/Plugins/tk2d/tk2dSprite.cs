// Stand-in for 2D Toolkit's sprite (tk2dSprite): a sprite drawn by the object's MeshRenderer.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public partial class tk2dSprite : MonoBehaviour
{
}
