// 政府信息公开：鼠标移到标题上时，在旁边显示该记录的各项（读页面中 List.GenerationXML 写下的 XML），移开时去掉
var fieldNames_gpi = { title: "标题", pubtime: "发布日期", code: "文号", keywords: "关键词", chanName: "栏目", Field6: "索取号" };

function showRecordInfo_gpi(a) {
    var records = new DOMParser().parseFromString(document.getElementById("recordXml_gpi").text, "text/xml").getElementsByTagName("record");
    for (var i = 0; i < records.length; i++) {
        if (records[i].getElementsByTagName("id")[0].textContent == a.id) {
            var box = document.createElement("div");
            box.id = "recordInfo_gpi";
            box.style.cssText = "position:absolute;background:#fffff0;border:1px solid #999;padding:4px;";
            for (var f = records[i].firstChild; f; f = f.nextSibling) {
                if (fieldNames_gpi[f.nodeName]) {
                    box.appendChild(document.createElement("div")).textContent = fieldNames_gpi[f.nodeName] + "：" + f.textContent;
                }
            }
            var r = a.getBoundingClientRect();
            box.style.left = (r.right + window.scrollX + 10) + "px";
            box.style.top = (r.top + window.scrollY) + "px";
            document.body.appendChild(box);
        }
    }
}

function removeRecordInfo_gpi(a) {
    var box = document.getElementById("recordInfo_gpi");
    if (box) {
        box.parentNode.removeChild(box);
    }
}
