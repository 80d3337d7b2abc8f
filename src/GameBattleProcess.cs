/*
 * Base for battle phases whose isPlaying flag makes Game.isAnimationPlaying true.
 */
using UnityEngine;

public class GameBattleProcess : MonoBehaviour
{
    protected Game game;

    public bool isPlaying;

    public void Init(Game battleGame)
    {
        game = battleGame;
        isPlaying = false;
    }
}
