using System;
using System.Collections.Generic;
using UnityEngine;

namespace InputEventNS
{
    /// <summary>
    /// One pointer event of a gesture: where it was and when (Time.time).
    /// </summary>
    public struct InputPosition
    {
        public Vector3 position;
        public float time;
    }

    public class InputHandler
    {
        public Action<InputHandler> onDown;
        public Action<InputHandler> onDrag;
        public Action<InputHandler> onUp;
    }

    /// <summary>
    /// A touch or mouse listener. positions holds the gesture's last historyLength events, oldest
    /// first.
    /// </summary>
    public class InputHandlerPointer : InputHandler
    {
        public Vector3 currentPosition;
        public List<InputPosition> positions = new List<InputPosition>();
        public int historyLength;

        public void Record(Vector3 _position)
        {
            currentPosition = _position;
            positions.Add(new InputPosition { position = _position, time = Time.time });
            if (positions.Count > historyLength)
            {
                positions.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Feeds its listeners from the pointer every frame: down on press, drag while held and moving,
    /// up on release. It polls through a driver object of its own that lives across scenes.
    /// </summary>
    public static class InputEvent
    {
        static List<InputHandlerPointer> _handlers = new List<InputHandlerPointer>();
        static InputEventDriver _driver;

        public static InputHandler AddListenerTouchOrMouse(Action<InputHandler> _down, Action<InputHandler> _drag, Action<InputHandler> _up, int _historyLength)
        {
            if (_driver == null)
            {
                GameObject _driverObject = new GameObject("InputEvent");
                UnityEngine.Object.DontDestroyOnLoad(_driverObject);
                _driver = _driverObject.AddComponent<InputEventDriver>();
            }

            InputHandlerPointer _handler = new InputHandlerPointer { onDown = _down, onDrag = _drag, onUp = _up, historyLength = _historyLength };
            _handlers.Add(_handler);
            return _handler;
        }

        public static void RemoveListener(InputHandler _handler)
        {
            _handlers.Remove(_handler as InputHandlerPointer);
        }

        internal static void Poll()
        {
            Vector3 _position = Input.mousePosition;
            foreach (InputHandlerPointer _handler in _handlers.ToArray())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    _handler.positions.Clear();
                    _handler.Record(_position);
                    _handler.onDown(_handler);
                }
                else if (Input.GetMouseButton(0) && _position != _handler.currentPosition)
                {
                    _handler.Record(_position);
                    _handler.onDrag(_handler);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    _handler.Record(_position);
                    _handler.onUp(_handler);
                }
            }
        }
    }

    public class InputEventDriver : MonoBehaviour
    {
        void Update()
        {
            InputEvent.Poll();
        }
    }
}
