/*
 * Arrow keys slide the Get_Ap_App object sideways with DOTween, and when its position matches a
 * marker object a RectTransform tweens up to full scale. App starts an executable, an HTML page, a
 * batch file and appPath through Process.Start. hanni checks a list of transforms each frame and
 * calls React on any inside a box. Size shrinks an object as it moves away from a center
 * transform. Time_count writes a one-decimal countdown into a UI Text.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;


public class Get_Ap_App : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTran;
    // 実行したいアプリケーションのパス
    public string appPath;

    public string exePath = @"C:\Path\To\YourApp.exe";
    public string htmlPath = @"C:\Path\To\YourPage.html";
    public string batPath = @"C:\Path\To\YourScript.bat";
    public int act_button=10;
    public GameObject true_position_object;


    [SerializeField] public static float act_time = 0.1f;
    int cont=3;


    //２　選択
    //切換対象オブジェクトを配列で宣言
    public GameObject[] objects;

    /// <summary>
    /// Hides every object first, then shows one by value: 10, 20 and 30 select indices 0, 1 and 2.
    /// Any other value leaves all of them hidden, and 30 needs at least three elements.
    /// </summary>
    private void SwitchActiveByValue(int value)
    {
        // 配列オブジェクトを全て非アクティブにする
        foreach (GameObject obj in objects)
        {
            obj.SetActive(false);
        }
        // 選択された番号のオブジェクトのみSetActive(true)に設定
        switch (value)
        {
            case 10:
                objects[0].SetActive(true);
                break;
            case 20:
                objects[1].SetActive(true);
                break;
            case 30:
                objects[2].SetActive(true);
                break;

        }
    }

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // SetRelative makes the move an offset from the current position, so with act_button
            // 10 and act_time 0.1 each press shifts the object 10 units left over a tenth of a
            // second.
            transform.DOMove(Vector3.left * act_button, act_time)
    .SetRelative(true);

            cont--;
            // Returning here skips the position check below on the frame a key is pressed.
            return;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
                        transform.DOMove(Vector3.right * act_button, act_time)
.SetRelative(true);

            cont++;
            return;
        }


        // Vector3 equality allows a tiny tolerance, so scaling starts only when the object sits on
        // or very near the marker, and the tween is started again every frame it stays there.
        if (transform.position == true_position_object.transform.position)
        {
            rectTran.DOScale(Vector3.one, 1);
            UnityEngine.Debug.Log("AAA");

        }

    }
    private void App()
    {
        // exePath and appPath are started directly, while the HTML and batch paths use the shell
        // so their associated programs open them.
        UnityEngine.Debug.Log("AAA");

                 // exe を開く
            System.Diagnostics.Process.Start(exePath);

        // html をブラウザで開く
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(htmlPath) { UseShellExecute = true });

        // bat を実行する
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(batPath) { UseShellExecute = true });

        System.Diagnostics.Process.Start(appPath);
    }




}

    // ハンニダヨ!!
    public class hanni : MonoBehaviour
    {

        // 操作する相手のオブジェクトのリスト
        public List<Transform> targets = new List<Transform>();

        /// <summary>
        /// Only X and Y are tested, because converting the difference to Vector2 drops Z. Each axis
        /// must lie within half of rangeSize, so the default 5 by 5 box reaches 2.5 units either
        /// side, and React fires every frame a target stays inside.
        /// </summary>
        void Update()
        {

            // 1つずつ相手の座標を取り出し、範囲の中かどうか？
            foreach (Transform t in targets)
            {

                // 対象物の相対的位置(X, Y座標のみ)
                Vector2 relativePos = t.position - transform.position;

                // 範囲内、かつ、相手コンポーネントを取得できたら
                if ((Mathf.Abs(relativePos.x) <= rangeSize.x / 2)
                    && (Mathf.Abs(relativePos.y) <= rangeSize.y / 2))
                {
                    // 相手に範囲内にいることを伝える
                    IReactOnEnter reactionObj = t.GetComponent<IReactOnEnter>();
                    if (reactionObj != null)
                    {
                        reactionObj.React();
                    }

                }
            }
        }

        // 範囲はこのくらいですよ!!
        public Vector2 rangeSize = new Vector2(5, 5);

        // 範囲を可視化する
        void OnDrawGizmos()
        {
            // fill
            Gizmos.color = new Color(1f, 0.2f, 0.6f, 0.2f);
            // Draws at the same rangeSize and centre that Update tests, so the gizmo matches the
            // detection box.
            Gizmos.DrawCube(transform.position, rangeSize);

            // outline
            Gizmos.color = new Color(1f, 0.2f, 0.6f, 1f);
            Gizmos.DrawWireCube(transform.position, rangeSize);
        }
    }

    // 近づくとどんどん大きくなっていくよ
    public class Size : MonoBehaviour
    {

        // 目標物
        [SerializeField] public Transform center;

        // 各条件の最大/最小値
        public float maxDistance = 10f;
        public float minScale = 0.1f;
        public float maxScale = 1f;


        /// <summary>
        /// Distance is clamped to 0 through maxDistance, and dist divided by maxDistance drives
        /// Lerp from maxScale down to minScale. With the defaults, 5 units gives 0.55 and 10 or
        /// more gives 0.1.
        /// </summary>
        void Update()
        {
            // 目標物が無ければ何もしない
            if (center == null)
            {
                return;
            }

            // 距離の値を補正
            var dist = Mathf.Clamp(Vector3.Distance(transform.position, center.position), 0, maxDistance);
            // 距離から担当する値を計算
            var size = Mathf.Lerp(maxScale, minScale, dist / maxDistance);
            // 値を反映
            transform.localScale = new Vector3(size, size, size);
        }
    }
    public class Time_count : MonoBehaviour
    {
        public Text timeText;
        public float countdown = 5f;
        private void Update()
        {
            countdown -= Time.deltaTime;
            timeText.text = countdown.ToString("f1") + "秒";
            // countdown keeps falling below zero, so from then on this message overwrites the
            // seconds text every frame.
            if (countdown <= 0f)
            {
                timeText.text = "時間になりました！";
            }
        }
    }
