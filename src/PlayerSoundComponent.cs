/*
 * Plays a one-shot clip for the input that moved or cast, using the AudioSource on the same
 * object, which Start fetches.
 */
using UnityEngine;

public class PlayerSoundComponent : MonoBehaviour
{
    [SerializeField] private AudioClip _upClip;
    [SerializeField] private AudioClip _downClip;
    [SerializeField] private AudioClip _leftClip;
    [SerializeField] private AudioClip _rightClip;
    [SerializeField] private AudioClip _fireClip;

    private AudioSource _audioSource;

    private void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(GameInputs gameInput)
    {
        AudioClip clipToPlay = null;
        
        // Inputs without a case, such as EXECUTE_POTION, leave the clip null; an unassigned clip
        // is null too, and both play nothing.
        switch (gameInput)
        {
            case GameInputs.MOVE_UP: clipToPlay = _upClip; break;
            
            case GameInputs.MOVE_DOWN: clipToPlay = _downClip; break;
            
            case GameInputs.MOVE_LEFT: clipToPlay = _leftClip; break;
            
            case GameInputs.MOVE_RIGHT: clipToPlay = _rightClip; break;
            
            case GameInputs.CAST_FIRE: clipToPlay = _fireClip; break;
        }

        if (clipToPlay != null)
        {
            _audioSource.PlayOneShot(clipToPlay);
        }
    }
}
