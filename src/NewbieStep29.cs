/*
 * Declares an empty NewbieBigStep subclass with no members of its own.
 */
using UnityEngine;

public class NewbieStep29 : NewbieBigStep
{
}
