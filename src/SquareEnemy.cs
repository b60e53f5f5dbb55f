using UnityEngine;

// The square enemy: its layer sets its sides, ink and behaviour in EnemyBaseClass.
public class SquareEnemy : EnemyBaseClass
{
    void Awake()
    {
        layer = GameController.SQUARELAYER;
    }

    void Update()
    {
        updateEnemyLocation();
    }
}
