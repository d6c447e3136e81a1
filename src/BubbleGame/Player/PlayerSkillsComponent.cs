/*
 * Runs skills keyed by input: TrySkill picks the first listed skill whose input matches, spawns
 * its particle at the exit point, and after TimeToDestroy milliseconds destroys it and calls
 * OnFinishSkill.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace BubbleGame.Player
{
    public class PlayerSkillsComponent : MonoBehaviour
    {
        [SerializeField] private List<PlayerSkill> _skills;
        [SerializeField] private Transform _skillsExit;
        
        public Action OnFinishSkill;
        
        public bool TrySkill(GameInputs input)
        {
            foreach (var skill in _skills)
            {
                if (skill.Input == input)
                {
                    PerformSkill(skill);
                    // Returns as soon as the skill starts; PerformSkill runs on without being
                    // awaited, so true does not mean it has finished.
                    return true;
                }
            }
            return false;
        }

        private async void PerformSkill(PlayerSkill skillData)
        {
            GameObject skill = Instantiate(skillData.Particle, _skillsExit.position, Quaternion.identity);

            await UniTask.Delay(skillData.TimeToDestroy);
            
            Destroy(skill);
            
            OnFinishSkill?.Invoke();
        }
    }
}
