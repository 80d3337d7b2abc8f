/*
 * Plays the clip at the AI's position with the action time and volume.
 */
using UnityEngine;

public class GameAIAction_Sound : GameAIAction {
    
    public AudioClip SoundPlay;
    public float Volume = 1;
    
    protected override void Action(GameAI ai, float time)
    {
        
        Sound.Play(SoundPlay,ai.Position,time,Volume);
    }
}
