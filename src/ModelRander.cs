/*
 * Shows an edge-of-screen marker for this enemy while it is off camera. Unity's visibility
 * callbacks set isInView. LateUpdate then steps through a small state machine with isHaveIcon: it
 * creates a hidden icon under the EnemyIcon panel, then shows and places it each frame while the
 * enemy is off screen, and destroys it once the enemy is seen again.
 */
using UnityEngine;

public class ModelRander : MonoBehaviour
{
    public float DistanceNow = 30f;
    private bool isInView = false;
    private bool isHaveIcon = false;
    private bool isFirst;
    private Transform enemyIconPanel;
    private GameObject game;
    private Transform CameraTransform;
    private Transform PlayerGam;
    // Use this for initialization
    void Start()
    {
        enemyIconPanel = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>().gamePanelMag.transform.Find("EnemyIcon");
        CameraTransform = GameScript.Instance.transform;
        PlayerGam = GameObject.FindGameObjectWithTag("Player").transform;
    }
    void LateUpdate()
    {
        // Creation and first placement happen on separate frames, so a new icon stays hidden for
        // one frame.
        if (!isInView && !isHaveIcon)
        {//不在视图中，而且还没到图标
            isHaveIcon = true;
            //建立图标
            game = FactoryManager.assetFactory.OtherGame("Prefabs/OtherGame/EnemyPosIcon");
            game.transform.parent = enemyIconPanel;
            game.SetActive(false);
            return;
        }
        else if (isInView && isHaveIcon)
        {//在视图中
            isHaveIcon = false;
            Destroy(game);
            return;
        }
        //不在视图中，但是图标已经出现
        if (!isInView && isHaveIcon)
        {//不在视图中
            if (!game)
            {
                game = FactoryManager.assetFactory.OtherGame("Prefabs/OtherGame/EnemyPosIcon");
                game.transform.parent = enemyIconPanel;
                game.SetActive(false);
            }
            game.SetActive(true);
            //在视图中不可见  
            float EnemyRelativeX=0;
			float EnemyRelativeY=0;
            //求距离和监控距离的百分比
            float DistanceRatio=Vector3.Distance(PlayerGam.position, transform.position) /DistanceNow;
            game.GetComponent<RectTransform>().sizeDelta = new Vector2(20/DistanceRatio,20/DistanceRatio);
			EnemyRelativeY=DistanceRatio*Screen.height;

            //屏幕中点到这个物体的向量
            Vector3 value = Vector3.Cross(CameraTransform.forward, transform.position - PlayerGam.position);
            if (value.y < 0)
            {//朝左方向
              EnemyRelativeX = game.GetComponent<RectTransform>().sizeDelta.x/ 2;
            }
            else if (value.y > 0)
            {
                //朝右方向
                EnemyRelativeX = Screen.width - game.GetComponent<RectTransform>().sizeDelta.x/ 2;

            }

            game.GetComponent<RectTransform>().anchoredPosition = new Vector2(EnemyRelativeX, EnemyRelativeY);
            game.transform.localScale = new Vector3(1, 1, 1); ;
            isHaveIcon = true;

        }
    }
    void OnDisable()
    {
        // The icon goes with the enemy, destroyed or put away; LateUpdate makes a new one if the
        // enemy comes back while off screen.
        if (game)
        {
            Destroy(game);
        }
    }
    void OnBecameInvisible()
    {
        isInView = false;
    }

    void OnBecameVisible()
    {
        isInView = true;

    }
    void OnWillRenderObject()
    {
        // Only the first render call sets isInView here; after that, only the visibility callbacks
        // change it.
        if (!isFirst)
        {
            isInView = true;
            isFirst = true;
        }
    }
}
