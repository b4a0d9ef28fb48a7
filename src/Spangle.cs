/*
 * Pulses the alpha of a white Text or Image colour every frame, with the target chosen in Awake by
 * the type field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spangle : MonoBehaviour
{

    public ComponentType type; //组件类型

    public enum ComponentType
    {
        NULL,
        TEXT,
        IMAGE,
        BUTTON,
    }
    Text m_Text;
    Image m_Image;

    void Awake()
    {
        if (type == ComponentType.TEXT)
        {
            m_Text = GetComponent<Text>();
        }
        else if (type == ComponentType.IMAGE)
        {
            m_Image = GetComponent<Image>();
        }
        else if (type == ComponentType.BUTTON)
        {
            m_Image = GetComponent<Image>();
        }
    }

    void Update()
    {
        if (type != ComponentType.NULL)
        {
            // Alpha swings between 0.2 and 1.2 with a period of pi seconds; at time 0 it is 0.7.
            float alpha = Mathf.Sin(Time.time * 2) * 0.5f + 0.7f;
            if (type == ComponentType.TEXT)
            {
                // RGB is forced to white, overriding any tint set on the component.
                m_Text.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            }
            else if (type == ComponentType.IMAGE || type == ComponentType.BUTTON)
            {
                m_Image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
            }
        }
    }
}
