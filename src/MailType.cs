/*
 * Serializable mail categories: high score, friend request, rank change and general.
 */
using System;

[Serializable]
public enum MailType
{
    HighScore,
    FriendRequest,
    RankChanged,
    General
}
