/*
 * Keeps an orthographic camera on the player and animates its size and a shake. Each Update first
 * compares joystick use with the previous frame and may start a grow or shrink coroutine; both
 * coroutines write scaleDir. It then places the camera at the player's x and y plus shakeOffset,
 * which the shake coroutine writes. A TimeManager minute listener calls Shake at minutes 2 and 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    private VariableJoystick joystick;

    //跟随目标，通常是主角
    public Transform follow;

    //控制摄像机大小的曲线
    public AnimationCurve scaleCurve;

    //摄像机伸缩时间
    public float time;

    //最大size
    public float maxSize;

    //持续震动的时长
    public float duration = 0.7f;

    //震动频率
    public float frequency = 1f;

    //正弦波的控制曲线
    public AnimationCurve shakeCurve_x; 

    public AnimationCurve shakeCurve_y; 

    //衰减曲线
    public AnimationCurve attenCurve; 

    //摄像机伸缩的协程
    private Coroutine scaleCor;
    //初始size
    private float initSize;
    //当前伸缩方向
    private int scaleDir;

    //摄像机震动
    private Coroutine shakeCor;
    private Vector2 shakeOffset = Vector2.zero;

    // 摄像头中心
    private Camera selfCamera;
    private bool lastUsing;
    private void Awake() {
        selfCamera = this.GetComponent<Camera>();
    }

    // Start is called before the first frame update
    void Start()
    {
        //初始化摄像头跟随，初始大小
        follow = PlayerCtrl.Instance.transform;
        // Captured as the lower size bound, so the maxSize set in the inspector must exceed the
        // camera's starting size or CameraIE refuses to run.
        initSize = selfCamera.orthographicSize;
        joystick = JoystickMgr.Instance.GetComponent<VariableJoystick>();

        Singleton<DordeNex.Manager.TimeManager>.Instance.UpdateMinSignal.AddListener((int min)=> {
            if(min == 2 || min == 4){
                Shake();
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
        CameraChange();
        
        Follow();
    }

    private void CameraChange()
    {
        // Case 1 starts growing unless a grow is already running, stopping a shrink first; case -1
        // does the reverse. This keeps a single scale coroutine alive.
        switch (JoystickChangeDetect()) {
            // 静止变成操纵 或 操纵转变
            case 1: {
                if(scaleDir == -1){
                    // 相机停止缩小
                    StopCoroutine(scaleCor);
                    // 重新调整镜头
                    scaleCor = this.StartCoroutine(CameraIE(true)); 
                }else if(scaleDir == 0){
                    scaleCor = this.StartCoroutine(CameraIE(true)); 
                }
                break;
            }

            // 操纵变静止
            case -1: {
                if(scaleDir == 1){
                    //相机停止伸大
                    StopCoroutine(scaleCor);
                    //开始缩小相机
                    scaleCor = this.StartCoroutine(CameraIE(false));
                }else if(scaleDir == 0){
                    scaleCor = this.StartCoroutine(CameraIE(false));
                }
                break;
            }

            //不变
            case 0:
                break;
        }
    }

    /// <summary>
    /// Returns 1 on the first frame of use and 0 while use continues. It returns -1 on every idle
    /// frame, not only the first, so while idle with scaleDir 0 a shrink starts each frame and, at
    /// the initial size, ends at once.
    /// </summary>
    private int JoystickChangeDetect(){
        bool cur_use = (joystick.Horizontal != 0 || joystick.Vertical != 0);
        if(!cur_use || !lastUsing){
            lastUsing = cur_use;
            return cur_use ? 1 : -1;
        }

        return 0;
    }

    private void Follow()
    {
        //只跟随xy轴
        this.transform.position = new Vector3(follow.position.x + shakeOffset.x, 
                                                follow.position.y + shakeOffset.y, 
                                                -10);
    }

    /***
        触发镜头震动
    ***/
    public void Shake(){
        // Ignored while a shake runs; ShakeIE clears shakeCor when it ends.
        if(shakeCor == null){
            shakeCor = StartCoroutine(ShakeIE());
        }
    }

    /***
        伸缩镜头的协程，如果true则伸大，false则缩小
    ***/
    private IEnumerator CameraIE(bool scale){
        // Rejects a size outside initSize..maxSize and a range with maxSize <= initSize, which
        // would make the division below zero or negative. scaleDir goes back to 0 so CameraChange
        // can retry.
        if(selfCamera.orthographicSize > maxSize || selfCamera.orthographicSize < initSize || maxSize <= initSize){
            Debug.Log("camera size error!");
            scaleDir = 0;
            yield break;
        }

        //根据当前size推算t
        float t = (selfCamera.orthographicSize - initSize)/(maxSize - initSize) * time;

        if(scale){
            scaleDir = 1;
            while(t < time){
                t += Time.deltaTime;
                selfCamera.orthographicSize = initSize + (maxSize - initSize) * scaleCurve.Evaluate(t/time);
                yield return 0;
            }
            
            selfCamera.orthographicSize = initSize + (maxSize - initSize) * scaleCurve.Evaluate(1);
            scaleDir = 0;
        }else{
            scaleDir = -1;
            while(t > 0){
                t -= Time.deltaTime;
                selfCamera.orthographicSize = initSize + (maxSize - initSize) * scaleCurve.Evaluate(t/time);
                yield return 0;
            }
            
            selfCamera.orthographicSize = initSize + (maxSize - initSize) * scaleCurve.Evaluate(0);
            scaleDir = 0;
        }
    }

    private IEnumerator ShakeIE(){
        float t = 0;
        float initPhase_x = UnityEngine.Random.Range(0, duration);  
        float initPhase_y = UnityEngine.Random.Range(0, duration);  
        while(t < duration){
            t += Time.deltaTime;

            // Wraps time plus phase into one period and scales it to 0..frequency: duration 0.7,
            // phase 0.5 and t 0.3 give 0.8 % 0.7 = 0.1, then 0.1 / 0.7 * 1 ≈ 0.14.
            float x = (t + initPhase_x)%duration/duration * frequency; //采样坐标1
            float y = (t + initPhase_y)%duration/duration * frequency; //采样坐标2

            float x_offset = attenCurve.Evaluate(t/duration) * shakeCurve_x.Evaluate(x);
            float y_offset = attenCurve.Evaluate(t/duration) * shakeCurve_y.Evaluate(y);

            shakeOffset = new Vector2(x_offset, y_offset);

            yield return 0; 
        }

        shakeOffset = Vector2.zero;
        shakeCor = null;
    }

    
}
