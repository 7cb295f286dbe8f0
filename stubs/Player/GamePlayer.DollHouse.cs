// The player's commands for what a finger does on the 3D scene, which the doll house reads through
// Input (a touch, a drag) and FingerGestures (a pinch, a twist), and for a drag that begins on a
// widget, which NGUI reports to it (the lineups' lists):
//   touch X Y | touch OBJECT     the finger down and up at a screen point, or where the main
//                                camera sees the active object
//   drag X1 Y1 X2 Y2 [FRAMES]    the finger down at the first point, moved to the second over some
//                                frames (10 by default), and lifted there
//   drag OBJECT X2 Y2 [FRAMES]   the same from where the UI camera sees the active widget, which
//                                gets NGUI's OnPress, OnDragStart, OnDrag each frame, OnDragEnd and
//                                the release, without a click (a widget named by a number is given
//                                by its path, grid/4)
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
            if (args.Length == 2 && args.All(IsPoint))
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

        private static bool IsPoint(string arg)
        {
            return arg.All(c => char.IsDigit(c) || c == '.' || c == '-');
        }

        private string Drag(string[] args)
        {
            const string usage = "usage: drag X1 Y1 X2 Y2 [FRAMES] | drag OBJECT X2 Y2 [FRAMES]";
            GameObject widget = null;
            Vector3 from;
            int next;
            if (args.Length >= 4 && args.Take(4).All(IsPoint))
            {
                from = new Vector3(Number(args[0]), Number(args[1]), 0f);
                next = 2;
            }
            else
            {
                if (args.Length < 3) return usage;
                widget = Find(args[0]);
                if (widget == null) return "no active object " + args[0];
                if (UICamera.mainCamera == null) return "no UI camera";
                from = UICamera.mainCamera.WorldToScreenPoint(widget.transform.position);
                from.z = 0f;
                next = 1;
            }
            var to = new Vector3(Number(args[next]), Number(args[next + 1]), 0f);
            int frames = args.Length > next + 2 ? int.Parse(args[next + 2]) : 10;
            Engine.Post(() =>
            {
                Input.Finger(from, true, false);
                if (widget != null) UICamera.Notify(widget, "OnPress", true);
            });
            Frame();
            Vector3 last = from;
            for (int i = 1; i <= frames; i++)
            {
                Vector3 at = Vector3.Lerp(from, to, i / (float)frames);
                Vector2 delta = at - last;
                bool first = i == 1;
                last = at;
                Engine.Post(() =>
                {
                    Input.Finger(at, false, false);
                    if (widget == null) return;
                    if (first) UICamera.Notify(widget, "OnDragStart", null);
                    UICamera.Notify(widget, "OnDrag", delta);
                });
                Frame();
            }
            Engine.Post(() =>
            {
                Input.Finger(to, false, true);
                if (widget == null) return;
                UICamera.Notify(widget, "OnDragEnd", null);
                UICamera.Notify(widget, "OnPress", false);
            });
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
