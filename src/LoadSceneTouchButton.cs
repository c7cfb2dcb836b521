/*
 * A touch button that loads a scene by name, either at once or by starting a fade-out on an
 * animator.
 */
using UnityEngine;

public class LoadSceneTouchButton : TouchButtonLogic
{
	public Animator sceneAnimator;

	public string sceneToLoadName = string.Empty;
	public bool loadSceneOnTouch = true;

	public void OnLoadScene()
	{
		LoadScene (false);
	}

    public virtual void LoadScene(bool animate = false)
    {
        if (sceneToLoadName != string.Empty)
        {
            // The animated path loads nothing itself. It copies the target name onto the
            // LoadSceneTouchButton of the animator's object, sets the trigger and fades the music
            // out. An empty scene name does nothing.
            if (sceneAnimator != null && animate)
            {
                sceneAnimator.GetComponent<LoadSceneTouchButton>().sceneToLoadName = sceneToLoadName;
                sceneAnimator.speed = 1;
                sceneAnimator.SetTrigger ("FadeOutToNextScene");
                Singleton<SoundManager>.Instance.FadeOutMusic(2, 0f);
            } else
            {
                Application.LoadLevel(sceneToLoadName);
            }
        }
    }

	protected override void TouchAction()
	{
		Debug.Log ("LOAD SCENE");
		if (loadSceneOnTouch) 
		{
			LoadScene (true);
		}
	}
}
