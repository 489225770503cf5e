/*
 * Adds nothing to ConstDataLoader; it only binds that loader to VsGameConst entries.
 */
using UnityEngine;

public class VsGameConstLoader : ConstDataLoader<VsGameConst>
{
}
