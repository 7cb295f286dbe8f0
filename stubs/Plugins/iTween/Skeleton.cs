using UnityEngine;
public class iTween : MonoBehaviour {}
