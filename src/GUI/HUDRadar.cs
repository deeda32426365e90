/*
 * Shows an on-screen marker for each enemy the radar reports as a contact. A marker sits on the
 * enemy's projected screen position, or, when the enemy is off screen or behind the camera, on a
 * rounded border that points toward it. Markers are cloned from an inactive child item, one per
 * enemy, once the gameplay director has enemies, and are reused afterwards. Contact messages
 * switch a marker on with a sound, and disable messages switch markers off at once or one after
 * another. Each update re-projects every active marker through CalculateScreenPosition, which
 * works on the marker's center and converts back to its pivot at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Game.Gameplay;
using Game.Gameplay.Message;

namespace Game.GUI
{
    public class HUDRadar : HUDControl
    {
        /// <summary>
        /// Fractions of the screen removed from the usable area that Width and Height report; for
        /// example, x = 0.1 on a 1920 pixel wide screen gives Width 1728, and zero keeps the full
        /// screen.
        /// </summary>
        [SerializeField] private Vector2     m_ScreenOffset       = new Vector2(0.0f, 0.0f);

        [SerializeField] private AudioClip   m_Start;
        [SerializeField] private AudioClip   m_Contact;
        [SerializeField] private AudioClip   m_End;

        /// <summary>
        /// Item found among this control's children; it is kept inactive and only its clones are
        /// shown.
        /// </summary>
        private HUDRadarItem           m_Prefab;
        /// <summary>
        /// Set only after the markers have been built, so OnUpdate keeps retrying InitializeRadar
        /// until enemies exist.
        /// </summary>
        private bool                   m_IsInitialized;
        /// <summary>
        /// One marker per enemy, in the order of the director's enemy list; GetRadarItem scans it
        /// linearly.
        /// </summary>
        private List<HUDRadarItem>     m_RadarItems = new List<HUDRadarItem>(8);

        /// <summary>
        /// Radius of the rounded screen corners; with Height 1080 it is 1080 / 1.8 = 600, and
        /// CalculateScreenPosition shrinks it by the marker's half height.
        /// </summary>
        private float                  m_CornerRadius;
        /// <summary>
        /// Center of the usable area, cached once at initialization; Width 1920 and Height 1080
        /// give (960, 540).
        /// </summary>
        private Vector3                m_ScreenCenter;

        private readonly Vector2             PIVOT_CENTER = new Vector2(0.5f, 0.5f);
        private readonly WaitForSeconds  m_WaitFor = new WaitForSeconds(0.5f);

        private float Width
        {
            get { return Screen.width - Screen.width * m_ScreenOffset.x; }
        }

        private float Height
        {
            get { return Screen.height - Screen.width * m_ScreenOffset.y; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_CornerRadius = Height / 1.8f;
            m_ScreenCenter = new Vector2(Width, Height) / 2.0f;

            // Passing true also finds inactive children, so the item can be disabled in the scene;
            // it is then disabled so that only clones appear.
            m_Prefab = GetComponentInChildren<HUDRadarItem>(true);
            m_Prefab.gameObject.SetActive(false);

            // These subscriptions are paired with the unsubscribes in OnDeinitialize.
            Messages.Subscribe(MessageID.Radar.Contact, this, OnContact);
            Messages.Subscribe(MessageID.Radar.Disabled, this, OnRadarDisabled);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            
            foreach (HUDRadarItem item in m_RadarItems)
            {
                // Unity reports a destroyed object as null, so markers destroyed elsewhere are
                // skipped here.
                if (item == null)
                    continue;

                Destroy(item.gameObject);
            }

            m_RadarItems.Clear();

            Messages.Unsubscribe(MessageID.Radar.Contact, this, OnContact);
            Messages.Unsubscribe(MessageID.Radar.Disabled, this, OnRadarDisabled);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Enemies may not exist yet at initialization, so building is retried every frame, and
            // the second check skips positioning until it succeeds.
            if (m_IsInitialized == false)
                InitializeRadar();
            
            if (m_IsInitialized == false)
                return;

            // Update Screen Position
            for (int idx = 0; idx < m_RadarItems.Count; ++idx)
            {
                HUDRadarItem radarItem = m_RadarItems[idx];
                
                if (radarItem.IsActive == false)
                    continue;

                // Recomputed every frame because both the target and the camera can move.
                radarItem.transform.position = CalculateScreenPosition(radarItem.Target.TargetPosition, true, radarItem);
            }
        }

        private void OnContact(object sender, object data)
        {
            // The sound plays for every contact message, even when no marker matches the data.
            Frontend.AudioSource.PlayOneShot(m_Contact);
            // The 'as' cast yields null for data that is not an Agent, and SetTargetActive ignores
            // null.
            SetTargetActive(data as Agent, true);
        }

        private void OnContactLost(object sender, object data)
        {
            SetTargetActive(data as Agent, false);
        }

        private void OnRadarDisabled(object sender, object data)
        {
            // Convert.ToBoolean turns a null payload into false, so a disable without data is not
            // forced.
            bool force = System.Convert.ToBoolean(data);

            // A coroutine cannot start on an inactive behaviour, so when hidden or forced, every
            // active marker is switched off in one pass and force is handed on to the items.
            if (isActiveAndEnabled == false || force)
            {
                for (int idx = 0; idx < m_RadarItems.Count; ++idx)
                {
                    HUDRadarItem radarItem = m_RadarItems[idx];

                    if (radarItem.IsActive == false)
                        continue;

                    SetTargetActive(radarItem.Target, false, force);
                }

                return;
            }

            StartCoroutine(RadarDisabled_Coroutine());
        }

        /// <summary>
        /// The marker is positioned before it is activated, so it does not show for a frame at a
        /// stale spot.
        /// </summary>
        private void SetTargetActive(Agent target, bool isActive, bool force = false)
        {
            if (target == null)
                return;

            HUDRadarItem radarItem = GetRadarItem(target);

            if (radarItem == null)
                return;
            
            radarItem.transform.position = CalculateScreenPosition(radarItem.Target.TargetPosition, true, radarItem);
            radarItem.Activate(isActive, force);
        }

        /// <summary>
        /// Compares targets by reference and returns the first match, or null when the target has
        /// no marker, as happens before the radar is built.
        /// </summary>
        private HUDRadarItem GetRadarItem(Agent target)
        {
            for (int idx = 0; idx < m_RadarItems.Count; ++idx)
            {
                HUDRadarItem radarItem = m_RadarItems[idx];

                if (radarItem.Target != target)
                    continue;

                return radarItem;
            }

            return null;
        }

        private void InitializeRadar()
        {
            if (m_IsInitialized)
                return;

            if (Frontend == null)
                return;

            if (Frontend.GameplayDirector == null)
                return;

            GameplayDirector gpd = Frontend.GameplayDirector;
            Player player = gpd.Player;
            List<Enemy> enemies = gpd.Enemies;

            // With no enemies the radar stays unbuilt and is retried next frame; once built,
            // enemies added later get no marker.
            if (enemies.Count == 0)
                return;

            foreach (Enemy enemy in enemies)
            {
                // Clones are parented under the radar, get their target before Initialize_Internal
                // reads the player, and stay inactive until a contact.
                HUDRadarItem item = Instantiate(m_Prefab, transform);
                item.Target = enemy;
                item.Initialize_Internal(player);

                item.gameObject.SetActive(false);
                m_RadarItems.Add(item);
            }

            m_IsInitialized = true;
        }

        /// <summary>
        /// Hides active markers one at a time, with a random pause of 0.1 to 0.5 seconds after
        /// each, so they drop off in a staggered way.
        /// </summary>
        private IEnumerator RadarDisabled_Coroutine()
        {
            for (int idx = 0; idx < m_RadarItems.Count; ++idx)
            {
                HUDRadarItem item = m_RadarItems[idx];

                if (item.IsActive == false)
                    continue;

                SetTargetActive(item.Target, false);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
        }

        /// <summary>
        /// Returns where the marker's pivot goes in screen pixels: unchanged when the target is on
        /// screen and outside the rounded corner areas, otherwise pushed onto a border inset by the
        /// marker's half size, with its corners rounded by arcs.
        /// </summary>
        private Vector3 CalculateScreenPosition(Vector3 position, bool showOffscreen, HUDRadarItem item)
        {
            // 1. Find the size of the RectTransform
            RectTransform rect = item.RectTransform;

            Vector3 scale = rect.localScale;
            Vector2 pivot = rect.pivot;
            // Half size in screen pixels: for a sizeDelta of (100, 60), canvas scale factor 2 and
            // local scale 1, this gives (100, 60).
            Vector2 size = rect.sizeDelta * 0.5f;
            size *= Frontend.GetComponent<Canvas>().scaleFactor;
            size.x *= scale.x;
            size.y *= scale.y;

            Vector3 screenPos = Camera.main.WorldToScreenPoint(position);
            // Moves the projected point from the pivot to the marker's center; the full height is
            // the span used on both axes.
            Vector3 screenCenter = GetCenterPosition(screenPos, size.y * 2.0f, pivot);

            float width = Width;
            float height = Height;

            // Check if the target is within the screen scacle but with the border holder offset
            // Right / Top limit
            float x1 = showOffscreen ? width - size.x : width * 1.3f;
            float y1 = showOffscreen ? height - size.y : height * 1.3f;

            // Left / Bottom limit
            float x2 = showOffscreen ? size.x : -width * 0.3f;
            float y2 = showOffscreen ? size.y : -height * 0.3f;

            // Shrinking the radius by the half height keeps the marker's outer edge on the corner
            // arc rather than its center.
            float cornerRadius = this.m_CornerRadius - size.y;


            // A positive z means the point is in front of the camera; WorldToScreenPoint puts the
            // depth in z.
            bool isVisible = screenCenter.z > 0.0f && (screenCenter.x >= x2 && screenCenter.x <= x1 && screenCenter.y >= y2 && screenCenter.y <= y1);
            if (isVisible)
            {
                bool isInCorner = IsInCorner(screenCenter, cornerRadius);
                // This comes down to returning unless the point lies in a cut corner while
                // showOffscreen is set.
                if (!isInCorner || (isInCorner && !showOffscreen))
                {
                    return GetPivotPosition(screenCenter, size.y * 2.0f, pivot);
                }
            }


            // If is behined, reverse the position
            if (screenCenter.z <= 0.0f)
            {
                // Negating and adding the width mirrors x about the screen and sends y below the
                // bottom; for example (400, 300) at width 1920 becomes (1520, -300), so the marker
                // lands on the lower border.
                screenCenter *= -1f;
                screenCenter.x += width;
            }

            // Can be visible on screen but we are hiding!
            if (!showOffscreen)
            {
                // Return the inverted position
                return GetPivotPosition(screenCenter, size.y * 2.0f, pivot);
            }

            // Moves the origin to the screen center, so the border can be treated as symmetric
            // half extents.
            screenCenter -= this.m_ScreenCenter;
            Vector3 borderPos = Vector3.zero;

            // Calculate secondary X and Y 
            borderPos.x = (m_ScreenCenter.x - size.x);
            borderPos.y = (m_ScreenCenter.y - size.y);


            // First places the point on the top or bottom border along its direction from the
            // center. For a direction of (400, 100), the slope is 0.25 and x = 510 / 0.25 = 2040,
            // which is past 910, so the right-edge branch gives (910, 227.5).
            float slope = screenCenter.y / screenCenter.x;
            float inverseSlope = screenCenter.y >= 0.0f ? 1.0f : -1.0f;

            screenCenter.x = inverseSlope* borderPos.y / slope;
            screenCenter.y = inverseSlope * borderPos.y;

            if (screenCenter.x > borderPos.x) // out of bounds, must be on the right
            {
                screenCenter.x = borderPos.x;
                screenCenter.y = borderPos.x * slope;
            }
            else if (screenCenter.x < -borderPos.x) // out of bounds, must be on the left
            {
                screenCenter.x = -borderPos.x;
                screenCenter.y = -borderPos.x * slope;
            }

            // The pivot offset and the re-centering are both plain additions, so their order does
            // not change the result.
            screenCenter = CalculateCornerPosition(screenCenter, cornerRadius);
            screenCenter = GetPivotPosition(screenCenter, size.y * 2.0f, pivot);
            screenCenter += this.m_ScreenCenter;

            return screenCenter;
        }

        // Positions an object in a circle trajectory to be set at top right, top left, bottom right or bottom left corner
        private Vector3 CalculateCornerPosition(Vector3 targetPos, float radius)
        {
            // borderPosition is the corner position
            Vector3 borderPosition = new Vector3(m_ScreenCenter.x - radius, m_ScreenCenter.y - radius, 0.0f);

            // Check if we are in a corner
            bool isInCorner = (Mathf.Abs(targetPos.x) > borderPosition.x && Mathf.Abs(targetPos.y) > borderPosition.y);
            // The corner zone is where both |x| and |y| pass the arc centers; points outside it
            // stay on the straight border.
            if (!isInCorner)
            {
                return targetPos;
            }

            // Change only the corner position according with the unit quadrant
            borderPosition.x *= Mathf.Sign(targetPos.x);
            // Puts the arc center in the target's quadrant; Mathf.Sign returns 1 for zero, so an
            // axis value of 0 counts as positive.
            borderPosition.y *= Mathf.Sign(targetPos.y);

            // Compute the distance between the target and the corner
            float distance = Vector3.Distance(borderPosition, targetPos);

            // Point is inside circle, let it be, the point pertence to the container
            if (distance < radius)
            {
                // Points inside the arc are already within the rounded border, so they are kept.
                return targetPos;
            }

            // Find the angle and re-position the point in the circle edge, creating the circle effect
            float offsetX = targetPos.x - borderPosition.x;
            float offsetY = targetPos.y - borderPosition.y;
            // The point is moved to the arc along its direction from the arc center. With radius
            // 400 and center (960, 540), the arc center is (560, 140); the point (910, 510) is
            // about 509 away and ends at roughly (835, 431).
            float angle = Mathf.Atan2(offsetY, offsetX);

            targetPos.x = borderPosition.x + radius * Mathf.Cos(angle);
            targetPos.y = borderPosition.y + radius * Mathf.Sin(angle);
            return targetPos;
        }


        /// <summary>
        /// Uses the same corner geometry as CalculateCornerPosition but takes screen coordinates,
        /// and is true only for points inside a corner zone that lie beyond the arc, the part that
        /// rounding cuts away.
        /// </summary>
        private bool IsInCorner(Vector3 targetPos, float radius)
        {
            targetPos.x -= m_ScreenCenter.x;
            targetPos.y -= m_ScreenCenter.y;

            // borderPosition is the corner position
            Vector3 borderPosition = new Vector3(m_ScreenCenter.x - radius, m_ScreenCenter.y - radius, 0.0f);

            // Check if we are in a corner
            float absX = targetPos.x < 0.0f ? -targetPos.x : targetPos.x;
            float absY = targetPos.y < 0.0f ? -targetPos.y : targetPos.y;
            bool isInCorner = (absX > borderPosition.x && absY > borderPosition.y);

            if (!isInCorner)
            {
                return false;
            }

            // Change only the corner position according with the unit quadrant
            borderPosition.x *= targetPos.x < 0.0f ? -1f : 1f;
            borderPosition.y *= targetPos.y < 0.0f ? -1f : 1f;

            // Compute the distance between the target and the corner
            float distance = Vector3.Distance(borderPosition, targetPos);
            // Inside the zone but within the arc still counts as not cut away.
            isInCorner = distance > radius;

            return isInCorner;
        }

        // Reposition the screen position of the element to center to make render calculations
        private Vector3 GetCenterPosition(Vector3 screenPos, float size, Vector2 pivot)
        {
            // GetPivotPosition undoes this exactly; for pivot (0, 1) and a span of 120, the center
            // is the position plus (60, -60).
            screenPos.x += size * (PIVOT_CENTER.x - pivot.x);
            screenPos.y += size * (PIVOT_CENTER.y - pivot.y);
            return screenPos;
        }

        // Reposition the screen position of the element to fit the correct pivot
        private Vector3 GetPivotPosition(Vector3 screenPos, float size, Vector2 pivot)
        {
            screenPos.x -= size * (PIVOT_CENTER.x - pivot.x);
            screenPos.y -= size * (PIVOT_CENTER.y - pivot.y);
            return screenPos;
        }
    }
}
