/*
 * Holds a headline and content in private fields without accessors.
 */
using UnityEngine;

public class NewsArticle
{
    private string headline;
    private string content;
}
