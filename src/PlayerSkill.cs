/*
 * Asset tying an input to a particle prefab and its lifetime in milliseconds, as
 * PlayerSkillsComponent passes it to UniTask.Delay.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerSkill", menuName = "Scriptable Objects/PlayerSkill")]
public class PlayerSkill : ScriptableObject
{
    [SerializeField] private GameInputs input;
    [SerializeField] private GameObject _particle;
    [SerializeField] private int _timeToDestroy;

    public GameInputs Input => input;

    public GameObject Particle => _particle;

    public int TimeToDestroy => _timeToDestroy;
}
