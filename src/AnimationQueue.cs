/*
 * Plays DragonBones animation names one after another on an armature, through coroutines run on
 * that armature component. Names wait in a FIFO queue. Each coroutine pass dequeues one name,
 * plays it, and waits until that state stops playing or disappears. It then starts the next pass
 * and stores it in queueCor. A non-null queueCor marks a running chain, so Play won't start a
 * second one; ClearQueue and Skip stop the chain through that handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationQueue
{
  Queue<string> animQueue;

  public DragonBones.UnityArmatureComponent armature;

  Coroutine queueCor;//保证协程一直在执行

  public int curIndex
  {
    get
    {
      return animQueue.Count + 1;
    }
  }

  public AnimationQueue(DragonBones.UnityArmatureComponent owner)
  {
    armature = owner;
    animQueue = new Queue<string>();
  }

  /// <summary>
  /// Playback starts only if the queue was empty beforehand; otherwise the running chain picks up
  /// the new names.
  /// </summary>
  public void AddAnim(params string[] animationNames)//params在多个参数的最后一个使用，传入时候传入一个数组，并不一定是string[]，例如object会把传递过来的所有参数变成一个数组（但是情况太多暂时点到为止）
  {
    bool wasEmpty = false;
    if (animQueue.Count <= 0)
    {
      wasEmpty = true;
    }
    for (int i = 0; i < animationNames.GetLength(0); i++)
    {
      animQueue.Enqueue(animationNames[i]);
    }
    if (wasEmpty)
    {
      Play();
    }
  }

  public void Play()
  {
    if (animQueue.Count <= 0 || queueCor != null)
    {
      return;
    }
    queueCor = armature.StartCoroutine(AnimPlayIE());
  }

  /// <summary>
  /// Drops everything queued or running and plays only the given names.
  /// </summary>
  public void Play(params string[] animationNames)
  {
    ClearQueue();
    for (int i = 0; i < animationNames.GetLength(0); i++)
    {
      animQueue.Enqueue(animationNames[i]);
    }
    Play();
  }

  public void ClearQueue()//删除动画序列和协程
  {
    animQueue.Clear();
    if (queueCor != null)
    {
      armature.StopCoroutine(queueCor);
    }
    queueCor = null;

  }

  public void Skip()
  {
    if (animQueue.Count <= 0)
    {
      return;
    }
    if (queueCor != null)
    {
      armature.StopCoroutine(queueCor);
    }

    // The new pass dequeues the next name at once, cutting the current animation short.
    queueCor = armature.StartCoroutine(AnimPlayIE());
  }

  IEnumerator AnimPlayIE()
  {
    if (animQueue.Count <= 0)
    {
      queueCor = null;
      yield break;
    }
    string animName = animQueue.Dequeue();
    // Every name but the last plays once; the last uses the armature's default play count, and the
    // chain ends without waiting for it.
    if (animQueue.Count == 0)
    {
      armature.animation.Play(animName);
    }
    else
    {
      armature.animation.Play(animName, 1);
    }
    if (animQueue.Count <= 0)
    {
      queueCor = null;
      yield break;
    }
    while (true)
    {
      if (armature.animation.GetState(animName) == null)
      {
        break;
      }
      if (armature.animation.GetState(animName).isPlaying == false)
      {
        break;
      }
      yield return 0;
    }
    queueCor = armature.StartCoroutine(AnimPlayIE());
  }

}
