/*
 * Declares a concrete EnumPool closed over BoxType and Box, with no added members.
 */
using UnityEngine;

public class TestEnum : EnumPool<BoxType, Box>
{
}
