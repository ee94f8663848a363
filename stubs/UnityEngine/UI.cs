// Stand-in for Unity's UI package (UnityEngine.UI): Graphic, Text, Image, Button, Toggle,
// ScrollRect. They hold what a player would see; the host prints it. Not Unity.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;
        public Color color { get => m_Color; set => m_Color = value; }
        public Material material { get => m_Material; set => m_Material = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>
        /// Empty here, whereas Unity resizes the image to its sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // There is no toggle group here, so unlike Unity a click always flips the value.
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform viewport;
        public RectTransform content;
    }
}
