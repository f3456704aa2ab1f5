// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        ToggleGroup toggleGroup;

        // No scene files here: a toggle with no group joins the ToggleGroup on its parent, as the game's scenes wire it.
        public ToggleGroup group
        {
            get
            {
                if (toggleGroup == null && transform != null && transform.parent != null)
                    SetGroup((ToggleGroup)transform.parent.gameObject.Has(typeof(ToggleGroup))); // an existing group only (GetComponent would add one)
                return toggleGroup;
            }
            set => SetGroup(value);
        }
        void SetGroup(ToggleGroup g)
        {
            toggleGroup?.UnregisterToggle(this);
            toggleGroup = g;
            g?.RegisterToggle(this);
            if (g != null && on && isActiveAndEnabled) g.NotifyToggleOn(this);
        }

        public bool isOn { get => on; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (on == value) return;
            on = value;
            ToggleGroup g = group;
            if (g != null && g.isActiveAndEnabled && isActiveAndEnabled && (on || (!g.AnyTogglesOn() && !g.allowSwitchOff)))
            {
                on = true;
                g.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(on);
        }
    }

    public class ToggleGroup : EventSystems.UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();

        /// <summary>
        /// Picks up only direct children, by reading their group, while in Unity toggles register
        /// themselves with the group they are given.
        /// </summary>
        void RegisterChildren()
        {
            if (transform == null) return;
            foreach (Transform c in transform) { var t = c.GetComponent<Toggle>(); if (t != null) { var unused = t.group; } }
        }
        public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        public void UnregisterToggle(Toggle t) => toggles.Remove(t);
        /// <summary>
        /// No check that the toggle is in this group, while Unity throws an ArgumentException for
        /// one that is not.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() { RegisterChildren(); return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { RegisterChildren(); return toggles.Where(t => t.isOn).ToList(); }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff; allowSwitchOff = true;
            foreach (var t in toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            allowSwitchOff = old;
        }
    }
}
