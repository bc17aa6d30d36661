using UnityEngine;

public partial class GameController
{
    private const float ParticleGap = 0.1f;

    void objectFallen(GameObject obj)
    {
        if (obj.layer == 10 || obj.layer == 13)
        {
            gameOver();
            return;
        }

        if (obj.layer != 9 && obj.layer != 12)
            return;

        _level.brickFallen(obj.GetComponent<Brick>());

        if (onObjectFallen != null)
            onObjectFallen(obj);

        if (_splash)
            splash(obj.transform.position);

        if (_level.killBricks.Count == 0)
        {
            if (GameConfig.LevelIndex + 1 < levels.Length)
                levelWin();
            else
                gameWin();
        }
    }

    void splash(Vector3 position)
    {
        if (Time.time - lastParticle < ParticleGap)
            return;

        Drop drop = _pool.get();
        if (drop == null)
            return;

        lastParticle = Time.time;
        drop.transform.position = position;
        drop.GetComponent<ParticleSystem>().Play();
        Moves.instance.executeWithDelay(drop.refresh, 1f);
    }
}
