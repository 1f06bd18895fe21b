/*
 * Tracks one amulet through a charge-and-use cycle. Energy is added while Charging, up to the
 * amulet's required amount. Use spends the full charge and triggers the amulet, and Timed amulets
 * then enter Using until their duration passes. Listeners get the charge value and a discharge
 * progress fraction through two events, and Update must keep being called for a Timed amulet to
 * return to Charging.
 */
using Logic.Amulets;
using UnityEngine;
using System;

namespace Logic
{
    public class PlayerAmulet
    {
        private AmuletStates amuletState = AmuletStates.Charging;
        private Amulet amulet;
        private int currentCharge;
        private float useTime;

        public PlayerAmulet(Amulet skill, int energy)
        {
            this.amulet = skill;
            this.currentCharge = energy;
        }

        public event Action<int> OnChargeValueChanged;
        public event Action<float> OnDischargeValueChanged;

        public AmuletStates State
        {
            get { return amuletState; }
        }

        public Amulet Amulet
        {
            get { return amulet; }
        }

        public int CurrentCharge
        {
            get { return currentCharge; }
        }

        public bool IsCharged
        {
            get { return currentCharge >= amulet.RequiredEnergy; }
        }

        public int RequiredCharge
        {
            get { return amulet.RequiredEnergy; }
        }

        public void IncCharge(int value)
        {
            if (amuletState != AmuletStates.Charging)
                return;

            // A full amulet ignores further charge and raises no event.
            if (currentCharge >= amulet.RequiredEnergy)
                return;

            // Clamped to 0..RequiredEnergy, e.g. 8 + 5 with RequiredEnergy 10 gives 10, and a
            // negative value cannot go below 0.
            currentCharge = Mathf.Clamp(currentCharge + value, 0, amulet.RequiredEnergy);

            if (OnChargeValueChanged != null)
                OnChargeValueChanged(this.currentCharge);
        }

        public void Use()
        {
            if (!IsCharged || amuletState != AmuletStates.Charging)
                return;

            currentCharge = 0;
            if (OnChargeValueChanged != null)
                OnChargeValueChanged(this.currentCharge);

            amulet.UseAmulet();

            // Other amulet types stay in Charging and can start charging again at once.
            if (amulet.AmuletType == AmuletTypes.Timed)
            {
                amuletState = AmuletStates.Using;
                useTime = Time.time;
                if (OnDischargeValueChanged != null)
                    OnDischargeValueChanged(0.0f);
            }
        }

        public void Update()
        {
            switch (amuletState)
            {
                case AmuletStates.Using:
                    float elapsedTime = Time.time - useTime;

                    // On the frame the duration is reached the state switches back, but the event
                    // below still fires with a fraction of 1 or more, e.g. 4.1 / 4.
                    if (elapsedTime >= amulet.Duration)
                        amuletState = AmuletStates.Charging;

                    if (OnDischargeValueChanged != null)
                        OnDischargeValueChanged(elapsedTime / amulet.Duration);
                    break;
                case AmuletStates.Charging:
                    break;
            }
        }
    }
}
