/*
 * A serializable holder for the killer-splash and bonus-mode particle systems.
 */
using System;
using UnityEngine;

[Serializable]
public class Effects
{
    public ParticleSystem killerSplash;
    public ParticleSystem bonusMode;
}
