// The player's commands for what a finger does on the 3D scene, which the doll house reads through
// Input (a touch, a drag) and FingerGestures (a pinch, a twist):
//   touch X Y | touch OBJECT     the finger down and up at a screen point, or where the main
//                                camera sees the active object
//   drag X1 Y1 X2 Y2 [FRAMES]    the finger down at the first point, moved to the second over some
//                                frames (10 by default), and lifted there
//   pinch DELTA                  two fingers moving apart (or together, with a negative DELTA) by
//                                DELTA pixels, as FingerGestures' recognizer reports it (OnPinch)
//   twist DEGREES                two fingers turning by DEGREES (OnTwist)
// FingerGestures' recognizers sit on the object with the FingerGestures component and send their
// messages there.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace ConsolePlayer
{
    public sealed partial class GamePlayer
    {
        partial void OtherCommand(string verb, string rest, ref string output)
        {
            string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (verb)
            {
                case "touch":
                    output = Touch(args, rest);
                    break;
                case "drag":
                    output = Drag(args);
                    break;
                case "pinch":
                    output = args.Length != 1 ? "usage: pinch DELTA" : Gesture("OnPinch", new PinchGesture { Phase = ContinuousGesturePhase.Updated, Delta = Number(args[0]) });
                    break;
                case "twist":
                    output = args.Length != 1 ? "usage: twist DEGREES" : Gesture("OnTwist", new TwistGesture { Phase = ContinuousGesturePhase.Updated, DeltaRotation = Number(args[0]), TotalRotation = Number(args[0]) });
                    break;
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private string Touch(string[] args, string rest)
        {
            Vector3 point;
            if (args.Length == 2 && args.All(a => a.All(c => char.IsDigit(c) || c == '.' || c == '-')))
            {
                point = new Vector3(Number(args[0]), Number(args[1]), 0f);
            }
            else
            {
                GameObject go = Find(rest);
                if (go == null) return "no active object " + rest;
                if (Camera.main == null) return "no main camera";
                point = Camera.main.WorldToScreenPoint(go.transform.position);
                point.z = 0f;
            }
            Engine.Post(() => Input.Finger(point, true, false));
            Frame();
            Engine.Post(() => Input.Finger(point, false, true));
            return string.Empty;
        }

        private string Drag(string[] args)
        {
            if (args.Length < 4) return "usage: drag X1 Y1 X2 Y2 [FRAMES]";
            var from = new Vector3(Number(args[0]), Number(args[1]), 0f);
            var to = new Vector3(Number(args[2]), Number(args[3]), 0f);
            int frames = args.Length > 4 ? int.Parse(args[4]) : 10;
            Engine.Post(() => Input.Finger(from, true, false));
            Frame();
            for (int i = 1; i <= frames; i++)
            {
                Vector3 at = Vector3.Lerp(from, to, i / (float)frames);
                Engine.Post(() => Input.Finger(at, false, false));
                Frame();
            }
            Engine.Post(() => Input.Finger(to, false, true));
            return string.Empty;
        }

        private string Gesture(string message, object gesture)
        {
            GameObject[] receivers = UnityEngine.Object.FindObjectsOfType<FingerGestures>().Select(f => f.gameObject).ToArray();
            if (receivers.Length == 0) return "no FingerGestures in the scene";
            Engine.Post(() =>
            {
                foreach (GameObject go in receivers) go.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
            });
            return string.Empty;
        }
    }
}
