/*
 * Creates one SkillTrigger button per GameInputs value and labels it with that value's name when a
 * text is found. GetValues returns the values in numeric order, so the six buttons run from
 * MOVE_RIGHT to CAST_FIRE with EXECUTE_POTION last.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellsGameController : MonoBehaviour
{
    [SerializeField] private SkillTrigger _spellPrefab;


    private void Start()
    {
        foreach (GameInputs input in System.Enum.GetValues(typeof(GameInputs)))
        {
            CreateButton(input);
        }
    }

    private void CreateButton(GameInputs input)
    {
        SkillTrigger skillButton = Instantiate(_spellPrefab, transform);
        skillButton.Trigger = input;

        TMP_Text text = skillButton.GetComponentInChildren<TMP_Text>();
        if (text != null)
        {
            text.text = input.ToString();
        }
    }
}
