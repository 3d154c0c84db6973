/*
 * Moves a ball along a gravity arc held in a Radar path, bounces it on the ground with per-axis
 * speed loss, then rolls it to a stop. FlyTo starts each arc. Update samples the arc by elapsed
 * time, measures real speed from frame displacement and, on ground contact, passes that speed to
 * Rebound. Rebound either chains a new FlyTo or switches the ball to rolling or stopped.
 */
using UnityEngine;
using System;

namespace CFramework
{
    public class BallCom : MonoBehaviour
    {

        /// <summary>
        /// Per-axis velocity multipliers applied at a bounce; a downward speed of 5 leaves the
        /// ground at 3.5.
        /// </summary>
        public Vector3 m_loss = new Vector3(0.6f,
                                            0.7f,
                                            0.6f);
        public Vector3 m_targetPos;
        /// <summary>
        /// Static, so shared by every ball: the height of the centre above the ground point.
        /// </summary>
        public static float m_radius = 0.05f;
        public Radar m_currentPath;

        private Vector3 m_lastPos;

        public enum BallState
        {
            Flying, Rolling, Stop
        }
        public BallState m_ballState = BallState.Stop;


        private float m_pathStartTime;
        public float GRAVITY = 10.0F;
        protected Vector3 m_averSpeed;
        /// <summary>
        /// Offset added to elapsed path time so an arc can start partway along.
        /// </summary>
        private float m_timePlus;
        public int groundLayer;
        protected System.Action<Vector3> falldownCallback;
        protected System.Action<Vector3> turndownCallback;
        /// <summary>
        /// Path that has already fired turndownCallback, so the callback fires once per path.
        /// </summary>
        public Radar lastTurndownRadar;

        protected virtual void Update()
        {
            // A paused frame (zero delta) moves nothing, and the speed measured over it would be NaN.
            if (m_ballState != BallState.Stop && Time.deltaTime > 0)
            {



                if (m_ballState == BallState.Flying)
                {
                    transform.position = m_currentPath.GetPointAt(Time.time - GetPathStartTime() + m_timePlus);
                }
                else if (m_ballState == BallState.Rolling)
                {
                    // Speed is re-measured below, so horizontal speed shrinks by 10% every frame;
                    // a speed of 5 falls under the stop threshold of about 0.316 after roughly 27
                    // frames.
                    transform.position += new Vector3(m_averSpeed.x * 0.9f, 0, m_averSpeed.z * 0.9f) * Time.deltaTime;
                    if (m_averSpeed.sqrMagnitude < 0.1f)
                    {
                        m_ballState = BallState.Stop;
                    }
                }
                // Measured in every moving state, so Rebound receives the real impact velocity.
                m_averSpeed = (transform.position - m_lastPos) / Time.deltaTime;
                m_lastPos = transform.position;


                float grounY = UnityExtension.GetGroundPos(transform.position, groundLayer).y + m_radius;
                if (transform.position.y < grounY)
                {
                    Rebound(grounY);
                    if (falldownCallback != null)
                        falldownCallback(transform.position);
                }
                // Fires when elapsed path time reaches half of the path's full time.
                if (m_currentPath != null && lastTurndownRadar != m_currentPath && m_currentPath.GetFullTime() / 2 - (Time.time - GetPathStartTime() + m_timePlus) <= 0)
                {
                    lastTurndownRadar = m_currentPath;
                    if (turndownCallback != null)
                        turndownCallback(transform.position);
                }
            }
        }

        private void Rebound(float y)
        {
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
            m_averSpeed = new Vector3(m_averSpeed.x * m_loss.x, m_averSpeed.y * m_loss.y, m_averSpeed.z * m_loss.z);
            float v0y = m_averSpeed.y;
            // A weak bounce ends flight: the ball rolls if horizontal speed squared is at least
            // 0.1, otherwise it stops.
            if (Mathf.Abs(v0y) < 0.2f)
            {
                m_currentPath = null;
                if (new Vector2(m_averSpeed.x, m_averSpeed.z).sqrMagnitude < 0.1f)
                {
                    m_ballState = BallState.Stop;
                }
                else
                {
                    m_ballState = BallState.Rolling;
                }

            }
            else
            {
                // Time to return to the same height after rising at -v0y: v0y of -3.5 with GRAVITY
                // 10 gives 0.7 s, and the target lies 0.7 s of horizontal travel away.
                float sec = -2 * v0y / GRAVITY;
                Vector3 targetP = new Vector3(transform.position.x + (m_averSpeed * sec).x, y, transform.position.z + (m_averSpeed * sec).z);
                FlyTo(targetP, sec);
            }
        }

        public Radar GetRebound(Vector3 start, Vector3 spd, float g)
        {
            float y0 = start.y;
            float v0y = spd.y;
            // Same prediction as Rebound but with no loss and no state change; spd.y must be
            // negative for a positive time.
            float sec = -2 * v0y / g;
            Vector3 targetP = new Vector3(start.x + (spd * sec).x, y0, start.z + (spd * sec).z);
            return new Radar(start, targetP, sec, g);
        }

        public Vector3 GetTargetPos()
        {
            return m_targetPos;
        }

        public void FlyTo(Vector3 p, float sec, float startTime = 0)
        {
            // Keeps a zero or negative duration from reaching the path.
            sec = Mathf.Clamp(sec, 0.01f, float.MaxValue);
            m_ballState = BallState.Flying;
            m_targetPos = p;
            m_currentPath = new Radar(transform.position, p, sec, GRAVITY);
            m_pathStartTime = Time.time;
            m_timePlus = startTime;
            // Moves the ball to the offset point at once, so a nonzero startTime skips part of the
            // arc.
            transform.position = m_currentPath.GetPointAt(m_timePlus);
        }


        public float GetCurrentTime()
        {
            if (m_currentPath != null)
                return GetRadarPercent() * GetFullTime();
            else return 0;
        }

        public float GetTimeAtY(float y)
        {
            // Requires an active path; with m_currentPath null this throws.
            return m_currentPath.GetSecAroundY(y);
        }

        public float GetFullTime()
        {
            if (m_currentPath != null)
                return m_currentPath.GetFullTime();
            else return 0;
        }
        public float GetPathStartTime()
        {
            return m_pathStartTime;
        }
        /// <summary>
        /// Not clamped: the result exceeds 1 once elapsed time passes the full time.
        /// </summary>
        public float GetRadarPercent()
        {
            if (m_currentPath != null)
                return (Time.time - GetPathStartTime() + m_timePlus) / m_currentPath.GetFullTime();
            else return 0;
        }

        private void OnDestroy()
        {

        }
    }

}
