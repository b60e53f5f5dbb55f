using UnityEngine;

// The pentagon enemy: its layer sets its sides, ink and behaviour in EnemyBaseClass.
public class PentagonEnemy : EnemyBaseClass
{
    void Awake()
    {
        layer = GameController.PENTLAYER;
    }

    void Update()
    {
        updateEnemyLocation();
    }
}
