// Stand-in for the SUGUI UI kit's pointer interface, which can't be had: written from its one
// caller, src/UnityEngine/UIButtonActivate.cs, it joins the five pointer handlers of the stand-in
// engine's UnityEngine.EventSystems.
using UnityEngine.EventSystems;

public interface SUGUIEventSystemsInterface : IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
}
