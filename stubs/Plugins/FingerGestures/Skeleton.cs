using UnityEngine;
public class FingerGestures : MonoBehaviour {}
public class Gesture {}
public class SwipeGesture : Gesture {}
public class PinchGesture : Gesture {}
public class TwistGesture : Gesture {}
