/*
 * Variant of the keyframe attack animation that works in world position and can pick rotation and
 * scale at random for each node. For each node Coro keeps the previous rotation and scale unless
 * NewRota or NewScale is set. When set, it draws Euler angles between RotaMin and RotaMax, or one
 * uniform factor between ScaleMin and ScaleMax. Offsets are always mirrored by the attacker's
 * facing, and the object is never detached from the parent. Otherwise it runs like
 * AttackArea_MoveAndRota: interpolate node to node, Hit each frame of hit nodes, snap, play
 * particles, shake, wait out the rest of the duration and EndDelay, restore rotation and scale,
 * then Kill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackArea_MoveAndRota_Random : AttackArea
{
    [System.Serializable]
    public class MoveNode
    {
        public bool isHit = false;
        public float TimePort = 0;

        public Vector3 offset;

        /// <summary>
        /// When false the node keeps the rotation left by the previous node.
        /// </summary>
        public bool NewRota;
        public Vector3 RotaMin;
        public Vector3 RotaMax;

        /// <summary>
        /// When true a single factor is drawn, so all three axes get the same scale.
        /// </summary>
        public bool NewScale;
        public float ScaleMin;
        public float ScaleMax;

        public float Alpha = 0;
        public float ShakeTime;
        public float ShakePower;
        public List<TrailRenderer> Tails;
        public List<ParticleSystem> Particles;
    }

    public enum TimeType
    {
        Scale,
        Abs
    }

    public SpriteRenderer sprite;

    public TimeType TimeDataType = TimeType.Scale;
    public float TimeData = 1;

    public List<MoveNode> MoveNodes = new List<MoveNode>();
    protected override IEnumerator Coro(float time, TargetableObject who, Vector3 pos, Damage dmg, float konkback, GameUnitState unitState, float unitStateRate ,Vector3 AddForce,Transform parent)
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

        Color color = sprite != null ? sprite.color : Color.white;
        float pevAlpha = 0;

        // World positions here, so offsets are relative to the world position at entry even when
        // parented.
        Vector3 PevPos = transform.position;
        Vector3 StartPos = transform.position;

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

        Vector3 faceForward = who.AI.pj.FaceForward;
        float dirMul = faceForward.x >= 0 ? 1 : -1;

        for (int i = 0; i < MoveNodes.Count; i++)
        {
            MoveNode move = MoveNodes[i];

            // Node slice of the duration; e.g. ports 0.3 then 1.0 with a duration of 2 give 0.6 s
            // and 1.4 s.
            float playTime = (move.TimePort - pevPort) * time;

            Vector3 offset = move.offset;
            Vector3 scale = PevScale;
            // Unlike the other variant, mirroring applies whether or not a parent is set.
            offset.x = offset.x * dirMul;
            Vector3 rota = PevRota;
            if (move.NewScale)
            {
                // Float Random.Range includes both ends, e.g. ScaleMin 0.8 and ScaleMax 1.2 give a
                // factor from 0.8 to 1.2 on every axis.
                scale = Vector3.one * Random.Range(move.ScaleMin, move.ScaleMax);
            }
            if (move.NewRota)
            {
                // Each axis is drawn on its own, so the angles are not tied to one another.
                rota = new Vector3(Random.Range(move.RotaMin.x, move.RotaMax.x), Random.Range(move.RotaMin.y, move.RotaMax.y), Random.Range(move.RotaMin.z, move.RotaMax.z));
            }

            // This node's trails are switched on and stay on; trails from earlier nodes are not
            // switched off here.
            for (int j = 0; j < move.Tails.Count; j++)
            {
                move.Tails[j].enabled = true;
            }


            for (float t = 0; t < playTime; t += Time.deltaTime)
            {
                float port = t / playTime;
                transform.position = Vector3.Lerp(PevPos, StartPos + offset, port);
                transform.eulerAngles = Vector3.Lerp(PevRota, rota, port);
                transform.localScale = Vector3.Lerp(PevScale, scale, port);

                color.a = Mathf.Lerp(pevAlpha, move.Alpha, port);
                if (sprite != null)
                {
                    sprite.color = color;
                }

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


            // The node's end state becomes the start of the next node's interpolation.
            pevAlpha = move.Alpha;
            pevPort = move.TimePort;
            transform.position = StartPos + offset;
            PevPos = StartPos + offset;

            transform.eulerAngles = rota;
            PevRota = rota;

            transform.localScale = scale ;
            PevScale = scale;

            StageCamera.Shake(move.ShakeTime, move.ShakePower);
        }
        // Waits out the part of the duration after the last TimePort; the parent set at entry
        // stays in place.
        for (float t = 0; t < (1 - pevPort) * time; t += Time.deltaTime)
        {
            yield return 0;
        }
        for (float t = 0; t < EndDelay; t += Time.deltaTime)
        {
            yield return 0;
        }
        // Only rotation and scale are restored; the world position stays where the last node put
        // it.
        transform.eulerAngles = StartRota;
        transform.localScale = StartScale;

        Kill();
    }

}
