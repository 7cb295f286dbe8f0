/*
 * Empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;
using Random = System.Random;

public class DollHouseForMainView : MonoBehaviour
{

}
