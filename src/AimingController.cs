/*
 * Draws the dotted aiming line from the lemur toward a touch point and animates its dots. draw
 * lays dots along a normalized direction, reflects them off the field's side walls, and stops at
 * the first bubble or roof found by calculateDrawDistance's raycasts; stopDraw hides the rest.
 * Dots are pooled: addNewDot creates them on demand and they are afterwards only deactivated,
 * which keeps the active ones a prefix of dots, as Update relies on when pulsing their scale. The
 * dot count rises to 38 once the long-line boost is bought.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AimingController : MonoBehaviour {

	public Camera camera;
    /// <summary>
    /// Phase of the pulse animation, moving back and forth between 0 and _timeScaling;
    /// _reverseScale is true while it runs down.
    /// </summary>
    private float _curTime;
    private bool _reverseScale;
    private Vector3 _direction;
    /// <summary>
    /// Dot scale runs from _maxScale at phase 0 down to _minScale at phase _timeScaling.
    /// </summary>
    private float _minScale = 10f;
    private float _maxScale = 36f;
    private float _timeScaling = .8f;
    private List<GameObject> dots = new List<GameObject>();
    /// <summary>
    /// Dots drawn per aim; ferfreshCountDot raises it to 38 for the long-line boost.
    /// </summary>
    private int _countDots = 6;

    /// <summary>
    /// Distance from the line's start point to the first dot, and the spacing between dots, in the
    /// dots' local units.
    /// </summary>
    private float betweenAimingAndLemur = 60;
    private float betweenAimingDots = 45;

    /// <summary>
    /// Sprite name per bubble color; draw indexes it directly, so a color with no entry throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<Bubble.ColorBubble, string> colors = new Dictionary<Bubble.ColorBubble, string>();

    void Awake()
    {
        colors.Add(Bubble.ColorBubble.Blue, "waypoint_blue");
        colors.Add(Bubble.ColorBubble.Cyan, "waypoint_cyan");
        colors.Add(Bubble.ColorBubble.Green, "waypoint_green");
        colors.Add(Bubble.ColorBubble.Nonreacting, "waypoint_boost_bomb");
        colors.Add(Bubble.ColorBubble.Orange, "waypoint_orange");
        colors.Add(Bubble.ColorBubble.Pink, "waypoint_pink");
        colors.Add(Bubble.ColorBubble.Red, "waypoint_red");
        colors.Add(Bubble.ColorBubble.Universal, "waypoint_boost_matching");
        colors.Add(Bubble.ColorBubble.Yellow, "waypoint_yellow");

        // Applied once at startup and again on each boost refresh; the handler is removed in
        // OnDestroy so the static event holds no reference to a destroyed controller.
        ferfreshCountDot();
        BoostController.boostsRefreshed += ferfreshCountDot;
    }
    void OnDestroy()
    {
        BoostController.boostsRefreshed -= ferfreshCountDot;
    }
	/// <summary>
	/// x and y are screen coordinates of the touch. Example: with the touch straight above
	/// AimingPoint the direction is (0, 1), the first dot sits 60 units above the start point and
	/// each next dot 45 units further.
	/// </summary>
	public void draw(int x, int y,Bubble.ColorBubble color)
	{
        float dx = x - GameScreenConsts.AimingPoint.x;
        float dy = y - GameScreenConsts.AimingPoint.y;

        _direction = new Vector3(dx, dy, 0);
        
        _direction.Normalize();

        Vector3 startPos = new Vector3(0, GameScreenConsts.DistanceBetweenAimingPointAndLemur, 0); 
        
        startPos += _direction * betweenAimingAndLemur;

        _direction *= betweenAimingDots;

        // Raycasts start from the aiming point in world space, while the dots are placed in this
        // controller's local space.
        Vector3 rayPos = camera.ScreenToWorldPoint(GameScreenConsts.AimingPoint);

        float drawDistance = calculateDrawDistance(rayPos, _direction);

        // Stepping back one spacing lets the first loop step land exactly on the start point.
        startPos -= _direction;
        for (int i = 0; i < _countDots; ++i)
        {
            bool refreshRay = false;

            Vector3 prevPos = startPos;

            startPos += _direction;

            float leftBorder = -(GameScreenConsts.WidthGameFieldPhysic/2);
            float rightBorder = -leftBorder;

            // A step that crosses a side wall while still heading outward is pulled back onto the
            // wall and its x direction reflected, so the following dots bounce.
            if (startPos.x < leftBorder && _direction.x < 0 || startPos.x > rightBorder && _direction.x > 0)
            {
                refreshRay = true;

                dx = Math.Abs(startPos.x - prevPos.x);
                dy = Math.Abs(startPos.y - prevPos.y);

                // Shortens the step to where it meets the wall. Example: border 300, prevPos.x
                // 280, startPos.x 310 and dy 30 give dx 30, newDx 20, dt 1.5 and newDy 20, so the
                // dot goes to x 300 and its y is pulled back by 10.
                float newDx = dx - (Math.Abs(startPos.x) - rightBorder);
                float dt = dx/newDx;
                float newDy = dy/dt;

                startPos = new Vector3(Math.Sign(startPos.x) * rightBorder, startPos.y - Math.Sign(startPos.y) * (dy - newDy), startPos.z);

                _direction.x = _direction.x*-1;
            }

            // Reuses a pooled dot when one exists; otherwise a new one is instantiated at this
            // position.
            if (i < dots.Count)
            {
                dots[i].SetActive(true);
                dots[i].transform.localPosition = startPos;
            }
            else
            {
                addNewDot(startPos);
            }

            dots[i].GetComponent<UISprite>().spriteName = colors[color];

            // Once a dot reaches the obstacle distance, it and every later dot are hidden, ending
            // the line.
            if (Vector3.Distance(dots[i].transform.position, rayPos) >= drawDistance)
            {
                stopDraw(i);
                return;
            }
            
            // After a bounce, the remaining line is measured again from the bounced dot along the
            // reflected direction.
            if (refreshRay)
            {
                refreshRay = false;

                rayPos = dots[i].transform.position;

                drawDistance = calculateDrawDistance(rayPos, _direction);
            }
        }
    }

    /// <summary>
    /// Hides dots from index onward; the default 0 hides the whole line.
    /// </summary>
    public void stopDraw(int index = 0)
    {
        for (int i = index; i < dots.Count; ++i)
        {
            dots[i].SetActive(false);
        }
    }

    /// <summary>
    /// Advances the shared phase and reflects it at 0 and _timeScaling: 0.85 while rising becomes
    /// 0.75 and starts falling, and -0.05 while falling becomes 0.05.
    /// </summary>
    void Update()
    {
        _curTime += (_reverseScale ? -1 : 1) * Time.deltaTime;

        if (_curTime > _timeScaling || _curTime < 0)
        {
            _curTime = _reverseScale ? -_curTime : (2 * _timeScaling - _curTime);
            _reverseScale = !_reverseScale;
        }

        // Each active dot gets its own phase, 0.16 s (_timeScaling / 5) further along the same
        // wave, so the pulse travels down the line; the loop stops at the first inactive dot.
        bool revertScale = _reverseScale;
        float curtime = _curTime;
        for (int i = 0; i < dots.Count; ++i)
        {
            if (dots[i].activeSelf == false)
            {
                break;
            }
            // Linear blend from _maxScale to _minScale: at phase 0.4 the scale is (36 * 0.4 + 10 *
            // 0.4) / 0.8 = 23.
            float curScale = (_maxScale * (_timeScaling - curtime) + _minScale * (curtime)) / _timeScaling;
            dots[i].transform.localScale = new Vector3(curScale, curScale, 1);

            curtime += (revertScale ? -1 : 1) * _timeScaling / 5;
            if (curtime > _timeScaling || curtime < 0)
            {
                curtime = revertScale ? -curtime : (2 * _timeScaling - (curtime));
                revertScale = !revertScale;
            }
        }
    }

    private void addNewDot(Vector3 position)
    {
        GameObject dot = Instantiate(PrefabsStorage.runtime.AimDot) as GameObject;

        UISprite dotSprite = dot.GetComponent<UISprite>();
        // The prefab's local scale is captured before reparenting and put back afterwards, because
        // assigning transform.parent keeps the world scale and would otherwise change the local
        // one.
        Vector3 dotScale = dot.transform.localScale;
        
        dot.transform.parent = transform;
        dot.transform.localPosition = position;
        dot.transform.localScale = dotScale;
        // Notifies the NGUI sprite of its new parent before its depth is set.
        dotSprite.ParentHasChanged();
        dotSprite.depth = 20;
        dots.Add(dot);
    }

    /// <summary>
    /// Returns how far the line may go before hitting a Bubble or Roof collider, using a center ray
    /// and two rays shifted sideways by the same offset on either side. Each later cast is limited
    /// to the nearest hit so far, so the result is the closest hit of the three, or 700 when none
    /// hits.
    /// </summary>
    private float calculateDrawDistance(Vector3 rayPos, Vector3 direction)
    {
        direction.Normalize();
        
        Ray ray = new Ray(rayPos, direction);
        Vector3 direc = new Vector3(-direction.y, direction.x, 0) * 0.6f/2.17f;
        RaycastHit hit;
        
        Ray ray2 = new Ray(rayPos + direc, direction);
        Ray ray3 = new Ray(rayPos - direc, direction);

        float currentMin = 700;
        if (Physics.Raycast(ray, out hit, currentMin, 
                                                1 << LayerMask.NameToLayer("Bubble") | 
                                                1 << LayerMask.NameToLayer("Roof")))
        {
            currentMin = hit.distance;
        }
        if (Physics.Raycast(ray2, out hit, currentMin,
                                                1 << LayerMask.NameToLayer("Bubble") |
                                                1 << LayerMask.NameToLayer("Roof")))
        {
            currentMin = hit.distance;
        }
        if (Physics.Raycast(ray3, out hit, currentMin,
                                                1 << LayerMask.NameToLayer("Bubble") |
                                                1 << LayerMask.NameToLayer("Roof")))
        {
            currentMin = hit.distance;
        }

        return currentMin;
    }

    /// <summary>
    /// Only ever raises the count; when the boost is not bought, the current value is left as it
    /// is.
    /// </summary>
    private void ferfreshCountDot()
    {
        if (BoostController.boostIsBought(BoostInfo.Type.B_LONG_LINE))
        {
            _countDots = 38;
        }
    }
}
