/*
 * Locks the player in with a group of enemies. Entering while any remain closes the doors,
 * activates the room so its enemies may target the player, and replaces the player's target list
 * with them. When the last enemy dies and removes itself, Update opens the doors, shows the next
 * tutorial step and deactivates the room.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialRoom : MonoBehaviour
{
    public List<TutorialEnemy> tutorialEnemies;
    public TurotialBoss boss;
    public List<TutorialDoor> tutorialDoors;

    public bool isOpened;

    public void Start()
    {
        foreach (var enemy in tutorialEnemies)
        {
            enemy.room = this;
        }
    }

    public void Update()
    {
        if (!isOpened) return;
        if (tutorialEnemies.Count == 0)
        {
            foreach (var door in tutorialDoors)
            {
                door.Open();
            }

            if (boss) Core.tutorial.LeaveBunker();
            else Core.tutorial.Marauding();
            // Resetting the flag makes the step appear once; a later entry finds the list empty
            // and does nothing.
            isOpened = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            var player = other.GetComponent<Player>();
            if (tutorialEnemies.Count > 0)
            {
                isOpened = true;
                foreach (var door in tutorialDoors)
                {
                    door.Close();
                }
                player.targets.Clear();
                foreach (var enemy in tutorialEnemies)
                {
                    if (enemy.individualHP)
                        enemy.ShowBar();

                    player.targets.Add(enemy.transform);
                }
            }
        }
    }
}
