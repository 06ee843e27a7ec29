/*
 * Opens the back-to-raft popup when a collider tagged Player enters this object's trigger. It does
 * so only after the tutorial is done and while movement reports the player is on an island. The
 * popup's open signal is fetched in Start.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using ResourceManager;
using Save.Models;
using Survival.Windows;
using UnityEngine;
using Zenject;
using Survival.Controllers;

public class ExitFromScene : MonoBehaviour
{
    [Inject] private WindowsController _windows;
    [Inject] private PlayerManager _player;
    [Inject] private MovementController _movement;
    
    private OpenSignal<BackToRaftPopupManager> _openSignal;

    private void Start()
    {
        _openSignal = _windows.Window<BackToRaftPopupManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if(!TutorDone()) return;
            if (!_movement.IsOnIsland()) return;
                
            // The signal may still be null here if Start has not run or its lookup failed, so it
            // is fetched once more, and the trigger is ignored if it stays null.
            if (_openSignal == null) Start();
            if (_openSignal == null) return;
            _openSignal.Fire();
        }
    }

    private bool TutorDone()
    {
        return _player.GetPlayerJson() != null && Quests.EventQuestStarter.TutorialDone;
    }
}
