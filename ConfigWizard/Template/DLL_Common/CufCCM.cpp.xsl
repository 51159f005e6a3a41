<?xml version="1.0" encoding="utf-8"?>
<!-- Writes CufCCM.cpp: one entry for each item of the address space. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" />
  <xsl:template match="/AddressSpace">
    <xsl:text>// CufCCM.cpp: the items of the CCM, generated from DefaultAddressSpace.xml.
#include &lt;windows.h&gt;

struct CufCCMItem
{
	const wchar_t* szItemID;
	VARTYPE vtType;
	const wchar_t* szValue;
};

const CufCCMItem g_aItems[] =
{
</xsl:text>
    <xsl:for-each select="Item">
      <xsl:text>	{ L"</xsl:text>
      <xsl:value-of select="@ID" />
      <xsl:text>", </xsl:text>
      <xsl:value-of select="@Type" />
      <xsl:text>, L"</xsl:text>
      <xsl:value-of select="@Value" />
      <xsl:text>" },
</xsl:text>
    </xsl:for-each>
    <xsl:text>};

const int g_nItems = sizeof(g_aItems) / sizeof(g_aItems[0]);
</xsl:text>
  </xsl:template>
</xsl:stylesheet>
