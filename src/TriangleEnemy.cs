using UnityEngine;

// The triangle enemy: its layer sets its sides, ink and behaviour in EnemyBaseClass.
public class TriangleEnemy : EnemyBaseClass
{
    void Awake()
    {
        layer = GameController.TRILAYER;
    }

    void Update()
    {
        updateEnemyLocation();
    }
}
