using UnityEngine;

public class TouchButtonLogic : MonoBehaviour
{
    public Collider2D collider;
    public AudioClip buttonSound;
    public bool zOrder = true;

    private bool mouseButtonDown = false;
    private bool hasFirstBeenTouched = false;

    protected Collider2D Collider
    {
        get
        {
            return collider = collider == null ? GetComponent<Collider2D>() : collider;
        }
    }

    protected ButtonState buttonState;

    private bool IsTouch()
    {
        bool isDeviceMode = true;
#if UNITY_EDITOR
        isDeviceMode = false;
#endif
        return isDeviceMode ? true : false;
    }

    public virtual void Update()
    {
        if (isButtonClicked())
        {
            TouchAction();

            if (buttonSound != null)
            {
                Singleton<SoundManager>.Instance.PlayVfx(buttonSound);
            }
        }
    }

    protected bool TouchIsInZone()
    {
        Vector2 pos = Vector2.zero;
        if (IsTouch())
        {
            if (Input.touchCount > 0)
            {
                pos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            }
            else
            {
                return false;
            }
        }
        else
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        Collider2D[] touchColliders = Physics2D.OverlapPointAll(pos);
        Collider2D frontColl = null;
        if (zOrder && touchColliders.Length > 0)
        {
            for (int i = 0; i < touchColliders.Length; i++)
            {
                if (!touchColliders[i].isActiveAndEnabled)
                    continue;

                frontColl = frontColl == null || touchColliders[i].transform.position.z < frontColl.transform.position.z ? touchColliders[i] : frontColl;
            }
        }

        if (Collider.enabled && ((zOrder && Collider == frontColl) || (!zOrder && Collider.OverlapPoint(pos))))
        {
            return true;
        }
        return false;
    }

    protected bool TouchBegan()
    {
        if (IsTouch())
        {
            return Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began;
        }
        else
        {
            if (!mouseButtonDown && Input.GetMouseButton(0))
            {
                mouseButtonDown = true;
                return true;
            }
        }

        return false;
    }

    protected bool TouchEnded()
    {
        if (IsTouch())
        {
            return Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended;
        }
        else
        {
            if (mouseButtonDown && !Input.GetMouseButton(0))
            {
                mouseButtonDown = false;
                return true;
            }
        }

        return false;
    }

    protected bool isButtonClicked()
    {
        if (TouchBegan())
        {
            if (TouchIsInZone())
            {
                OnTouchBegan();

                if (GetComponent<Animator>() != null)
                {
                    GetComponent<Animator>().SetInteger("State", (int)ButtonState.Pressed);  
                }
                buttonState = ButtonState.Pressed;
                hasFirstBeenTouched = true;
            }
        }
        else if (TouchEnded())
        {
            if (GetComponent<Animator>() != null && buttonState == ButtonState.Pressed)
            {
                buttonState = ButtonState.Normal;
                GetComponent<Animator>().SetInteger("State", (int)ButtonState.Normal);   
            }

            bool touchIsInZone = TouchIsInZone() && hasFirstBeenTouched;
            hasFirstBeenTouched = false;

            if (touchIsInZone)
            {
                return true;   
            }
        }
        else if (buttonState == ButtonState.Pressed && !TouchIsInZone())
        {
            buttonState = ButtonState.Normal;
            if (GetComponent<Animator>() != null)
            {
                GetComponent<Animator>().SetInteger("State", (int)ButtonState.Normal);  
            }
        }

        return false;
    }

    public void ForceTouchAction()
    {
        TouchAction();
    }

    protected virtual void OnTouchBegan(){}

    protected virtual void TouchAction()
    {

    }

    public enum ButtonState
    {
        Normal,
        Pressed,
    };

}
