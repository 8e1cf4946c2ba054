// Stand-in for the Unity engine's API: the UI components Text, Image and Button with no renderer
// behind them, UnityEvent for a button's wiring, and the pointer handlers of the event system.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public bool IsInteractable()
        {
            return interactable;
        }

        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// A listener on a scene object is kept as that object and its method, as Unity keeps a
    /// persistent call, so that a copy made by Instantiate calls the copied object.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        public List<Call> calls = new List<Call>();

        public void AddListener(UnityAction call)
        {
            calls.Add(new Call { target = call.Target as Object, method = call.Method, action = call });
        }

        public void Invoke()
        {
            foreach (Call c in calls.ToArray())
            {
                try
                {
                    if (c.target is null)
                    {
                        c.action();
                    }
                    else
                    {
                        c.method.Invoke(c.target, null);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
                }
            }
        }

        [Serializable]
        public class Call
        {
            public Object target;
            public MethodInfo method;
            public UnityAction action;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
