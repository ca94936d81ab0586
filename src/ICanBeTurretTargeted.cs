using UnityEngine;

// Something a sentry gun can aim at (soldiers and pilots).
public interface ICanBeTurretTargeted
{
	Transform TurretTargetTransform();
	Team TurretTargetTeam();
}
