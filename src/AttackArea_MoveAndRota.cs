/*
 * Animates an attack area through a list of keyframe nodes, moving, rotating, scaling and fading
 * it, with positions relative to its local start and an optional parent to follow. Coro first
 * works out the total duration from TimeDataType and TimeData. It then walks MoveNodes in order,
 * interpolating from the previous node's pose to the current one over that node's slice of the
 * duration and calling Hit every frame of a hit node. After each node it snaps to the exact
 * target, plays the node's particles and shakes the camera. At the end it detaches, waits out the
 * rest of the duration plus EndDelay, restores the starting rotation and scale, and calls Kill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackArea_MoveAndRota : AttackArea
{
    [System.Serializable]
    public class MoveNode
    {
        public bool isHit = false;
        /// <summary>
        /// Cumulative fraction of the total duration at which this node's pose is reached, so each
        /// node plays for its TimePort minus the previous one's; e.g. ports 0.25 and 1.0 with a
        /// duration of 2 give 0.5 s and 1.5 s, and a value not above the previous one makes the
        /// node snap at once.
        /// </summary>
        public float TimePort = 0;
        /// <summary>
        /// Offset from the starting local position, not from the previous node's position.
        /// </summary>
        public Vector3 offset;
        public Vector3 Scale = Vector3.one;
        /// <summary>
        /// Absolute Euler angles assigned to eulerAngles, not added to the starting rotation.
        /// </summary>
        public Vector3 Rota;
        public float Alpha = 0;
        public float ShakeTime;
        public float ShakePower;
        /// <summary>
        /// Trails switched on while this node plays; every other TrailRenderer under this object is
        /// switched off for that node.
        /// </summary>
        public List<TrailRenderer> Tails;
        public List<ParticleSystem> Particles;
    }

    public enum TimeType
    {
        Scale,
        Abs
    }

    public SpriteRenderer sprite;

    /// <summary>
    /// With Scale the incoming time is multiplied by TimeData; with Abs, TimeData replaces it as
    /// the duration in seconds.
    /// </summary>
    public TimeType TimeDataType = TimeType.Scale;
    public float TimeData = 1;

    public List<MoveNode> MoveNodes = new List<MoveNode>();
    protected override IEnumerator Coro(float time, TargetableObject who, Vector3 pos, Damage dmg, float konkback, GameUnitState unitState, float unitStateRate,Vector3 AddForce,Transform parent)
    {
        if (parent != null)
        {
            transform.SetParent(parent);
        }

        if (TimeDataType == TimeType.Scale)
        {
            time *= TimeData;
        }
        else
        {
            time = TimeData;
        }
        // Alpha tracking starts at 0, so the first node fades in from transparent whatever the
        // sprite's current alpha; the RGB values are kept from the sprite.
        Color color = sprite != null ? sprite.color : Color.white;
        float pevAlpha = 0;

        // Pev values hold the pose reached by the previous node and Start values the pose on
        // entry; node positions are relative to Start, while rotation and scale are absolute.
        Vector3 PevPos = transform.localPosition;
        Vector3 StartPos = transform.localPosition;

        Vector3 PevRota = transform.eulerAngles;
        Vector3 StartRota = transform.eulerAngles;

        Vector3 PevScale = transform.localScale;
        Vector3 StartScale = transform.localScale;

        float pevPort = 0;



        //turning off all the trail renderers for the motion of avoiding blowing off trails behind at the start
        for (int i = 0; i < MoveNodes.Count; i++)
        {
            MoveNode move = MoveNodes[i];
            for (int j = 0; j < move.Tails.Count; j++)
            {
                move.Tails[j].enabled = false;
            }
        }
          
        // Mirroring sign from the attacker's facing, with x equal to 0 counted as facing right;
        // who must not be null here.
        Vector3 faceForward = who.AI.pj.FaceForward;
        float dirMul = faceForward.x >= 0 ? 1 : -1;

        //同じ効果を多数生成すると重くなるので　ローカル座標でやることにした 2016/07/15
        for (int i = 0; i < MoveNodes.Count; i++)
        {
            MoveNode move = MoveNodes[i];

            float playTime = (move.TimePort - pevPort) * time;

            Vector3 offset = move.offset;
            Vector3 scale = move.Scale;
            Vector3 rota = move.Rota;
            // Mirroring applies only when there is no parent; under a parent the node values are
            // used unmirrored in its local space.
            if (transform.parent == null)
            {
                scale.x = scale.x * (transform.localScale.x > 0 ? 1 : -1);
                offset.x = offset.x * dirMul;
                rota.z = rota.z * dirMul;
            }



            // Queried for each node, and a trail is on only if it is listed in this node's Tails.
            TrailRenderer[] tail = this.GetComponentsInChildren<TrailRenderer>();
            for (int j = 0; j < tail.Length; j++)
            {
                tail[j].enabled = move.Tails.Contains(tail[j]);
            }

            // t never reaches playTime, so port stays below 1; the exact pose is set after the
            // loop.
            for (float t = 0; t < playTime; t += Time.deltaTime)
            {
                float port = t / playTime;
                transform.localPosition = Vector3.Lerp(PevPos, StartPos + offset, port);
                transform.eulerAngles = Vector3.Lerp(PevRota, rota, port);
                transform.localScale = Vector3.Lerp(PevScale, scale, port);

                color.a = Mathf.Lerp(pevAlpha, move.Alpha, port);
                if (sprite != null) 
                {
                    sprite.color = color;
                }

                // Hit runs once per frame for the whole of a hit node.
                if (move.isHit)
                {
                    Hit(who, dmg, konkback, unitState, unitStateRate, AddForce);
                }
                yield return 0;
            }

            foreach (ParticleSystem part in move.Particles)
            {
                part.Play();
            }


            // The node's end state becomes the starting point of the next node's interpolation.
            pevAlpha = move.Alpha;
            pevPort = move.TimePort;
            transform.localPosition = StartPos + offset;
            PevPos = StartPos + offset;

            transform.eulerAngles = rota;
            PevRota = rota;

            transform.localScale = scale;
            PevScale = scale;

            StageCamera.Shake(move.ShakeTime, move.ShakePower);
        }


        // Detached before the final wait so the area no longer follows the parent while it
        // finishes.
        if (transform.parent != null)
        {
            transform.SetParent(null);
        }
        // Waits out the part of the duration after the last node's TimePort; this is skipped when
        // that port is 1 or more.
        for (float t = 0; t < (1 - pevPort) * time; t += Time.deltaTime)
        {
            yield return 0;
        }

        for (float t = 0; t < EndDelay; t += Time.deltaTime)
        {
            yield return 0;
        }
        // Rotation and scale return to their entry values before Kill; position is not reset.
        transform.eulerAngles = StartRota;
        transform.localScale = StartScale;

        Kill();
    }
}
