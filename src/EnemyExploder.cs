/// <summary>
/// A gummy that explodes when stomped: a stomp explosion holding one gives no vertical bounce.
/// </summary>
public class EnemyExploder : BasicEnemy
{
}
