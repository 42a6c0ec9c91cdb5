/*
 * Declares an empty singleton with no members for the iOS side.
 */
using UnityEngine;

public class IosInterface : Singleton<IosInterface>
{
}
