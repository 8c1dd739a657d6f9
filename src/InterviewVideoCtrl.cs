using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads nextScene as soon as the animator enters this state, so the state's clip acts only as a
/// trigger point.
/// </summary>
public class InterviewVideoCtrl : StateMachineBehaviour
{
    public string nextScene;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SceneManager.LoadScene(nextScene);
    }
}
