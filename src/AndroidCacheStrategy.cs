/*
 * Android cache strategy that adds nothing and keeps every CacheStrategy default.
 */
using UnityEngine;

public class AndroidCacheStrategy : CacheStrategy {

}
