/*
 * Static coroutine helpers that animate a Transform, an integer counter or a MeshRenderer colour
 * over frames; callers run them with StartCoroutine and get notified through the NoneDelegate or
 * IntDelegate callbacks. Each helper keeps its own timers in locals, so several can run at once on
 * different objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationScript : MonoBehaviour {

    public delegate void NoneDelegate();
    public delegate void IntDelegate(int data);

    /// <summary>
    /// Calls start, then each frame places the object at its recorded position plus a random offset
    /// within plus or minus offset on every axis for duration seconds; afterwards it restores that
    /// position and calls end, so both delegates must be non-null.
    /// </summary>
    public static IEnumerator Shake(Transform obj, float offset, float duration, NoneDelegate start, NoneDelegate end) {
        start();

        var time = duration;
        var startPosition = obj.localPosition;

        while(time > 0) {
            time -= Time.deltaTime;
            
            yield return null;
            obj.localPosition = startPosition + new Vector3(UnityEngine.Random.RandomRange(-offset,offset), UnityEngine.Random.RandomRange(-offset,offset), UnityEngine.Random.RandomRange(-offset,offset));

        }

        obj.localPosition = startPosition;

        end();
    }

    /// <summary>
    /// Each 0.1 s step lerps from the already-moved value, so 0 to 100 with time 1 gives 10, then
    /// 28, then 49; t reaches 1 once countTime reaches time, and Lerp clamps it, so the loop ends
    /// exactly on numberEnd after calling onChange with each value.
    /// </summary>
    public static IEnumerator NumberChange(int numberStart, int numberEnd, float time, IntDelegate onChange) {
        
        float countTime = 0;

        while(numberStart != numberEnd) {
            countTime += 0.1f;
            numberStart = (int)Mathf.Lerp(numberStart, numberEnd, countTime/time);

            yield return new WaitForSeconds(0.1f);

            onChange(numberStart);
        }

    }


    /// <summary>
    /// Moves by speed per frame regardless of frame time, then snaps the scale back to its starting
    /// value before calling end.
    /// </summary>
    public static IEnumerator  Scale(Transform obj, Vector3 targetScale, float speed, NoneDelegate end) {
        obj.gameObject.SetActive(true);
        Vector3 scale = obj.localScale;

        while(obj.localScale != targetScale) {
            obj.localScale = Vector3.MoveTowards(obj.localScale, targetScale, speed);
            
            yield return null;
        }

        obj.localScale = scale;
        end();
    }

    /// <summary>
    /// Grows toward targetScale at one unit per second, holds for half a second, shrinks back, then
    /// hides the object and restores its scale.
    /// </summary>
    public static IEnumerator ScaleInOut(Transform obj, Vector3 targetScale) {
        obj.gameObject.SetActive(true);
        
        Vector3 scale = obj.localScale;

        // scale all obj
        while(obj.localScale != targetScale) {
            obj.localScale = Vector3.MoveTowards(obj.localScale, targetScale, Time.deltaTime);
            
            yield return null;
        }

        yield return new WaitForSeconds(.5f);

        while(obj.localScale != scale) {
            obj.localScale = Vector3.MoveTowards(obj.localScale, scale, Time.deltaTime);
            
            yield return null;
        }

        obj.gameObject.SetActive(false);

        obj.localScale = scale;

        
    }

    /// <summary>
    /// Each phase runs about one second of frame time, moving at most speed per frame, so a small
    /// speed can stop short of the stretched or original scale.
    /// </summary>
    public static IEnumerator ScaleYaxis(Transform obj, float offset, float speed) {
        var time = 1f;
        Vector3 scale = obj.localScale;

        // scale y to max
        while(time > 0) {
            time -= Time.deltaTime;

            yield return null;
            obj.localScale = Vector3.MoveTowards(obj.localScale, new Vector3(scale.x, scale.y + offset, scale.z), speed);

        }

        time = 1;

        // back to scale y to origin
        while(time > 0) {
            time -= Time.deltaTime;
            
            yield return null;
            obj.localScale = Vector3.MoveTowards(obj.localScale, scale, speed);

        }

        
    }

    /// <summary>
    /// Alternates the lerp target between colorStart and colorEnd; since currTime starts at 0 the
    /// target switches to colorEnd after the first frame, then every 0.5 s, and speed restarts at
    /// each switch so each fade begins gently. The colour is set to white when duration runs out.
    /// </summary>
    public static IEnumerator ChangeColor(MeshRenderer render, Color colorStart, Color colorEnd, float duration) {

        // change color
        var time = duration; 
        float currTime = 0;  // 0.5 sec on color

        float speed = 0f;
        int index = 0;
        Color[] colors = {colorStart, colorEnd};
        
        while(time >= 0) {
        
            time -= Time.deltaTime;
            speed += Time.deltaTime;
            render.material.color = Color.Lerp(render.material.color, colors[index], speed);
        
            yield return null;

            if (currTime < Time.time) {
                speed = 0f;
                index++;
                if (index >= colors.Length) {
                    index = 0;
                }
                currTime = 0.5f + Time.time;
            }
        }

        render.material.color = Color.white;
    }

}
